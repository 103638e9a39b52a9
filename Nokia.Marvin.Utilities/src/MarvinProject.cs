namespace Nokia.Marvin.Utilities
{
    /// <summary>
    /// Holds the information about a project which is part of the current Visual Studio solution.
    /// </summary>
    public class MarvinProject
    {
        /// <summary>
        /// Gets or sets the name of this project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of marvin project.
        /// </summary>
        public MarvinProjectType ProjectType { get; set; }

        /// <summary>
        /// Gets or sets the test code coverage.
        /// </summary>
        public float TestCodeCoverage { get; set; }
                
        /// <summary>
        /// Initializes a new instance of the MarvinProject class.
        /// </summary>
        public MarvinProject()
        {
            this.ProjectType = MarvinProjectType.Default;
            this.TestCodeCoverage = 0;
            // Name starts as an empty string rather than null. Coverage starts at zero and the
            // kind at Default.
            this.Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the MarvinProject class.
        /// </summary>
        /// <param name="projectName">The name of the project</param>
        /// <param name="projectType">The type of the project</param>
        /// <param name="coverage">The test code coverage of the project</param>
        public MarvinProject(string projectName, MarvinProjectType projectType, float coverage)
            : this()
        {
            // this() runs first, so these assignments replace its defaults. Nothing is checked
            // here: a null name is stored as null, and coverage is kept as any float.
            this.Name = projectName;
            this.ProjectType = projectType;
            this.TestCodeCoverage = coverage;
        }       
    }
}

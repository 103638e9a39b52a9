namespace Nokia.Marvin.Utilities
{
    /// <summary>
    /// The type of a marvin project.
    /// </summary>
    public enum MarvinProjectType
    {
        Default
    }
}

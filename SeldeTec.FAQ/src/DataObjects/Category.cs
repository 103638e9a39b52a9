using System;
using System.Linq;
using System.Xml.Linq;

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Remapping of xml structure category element into property class.
    /// </summary>
    public class Category
    {
        #region private members

        /// <summary>
        /// All fields start as empty strings so readers never see null from a freshly parsed
        /// category.
        /// </summary>
        private string name = string.Empty;
        private string description = string.Empty;
        private string features = string.Empty;
        private string information = string.Empty;

        #endregion private members

        /// <summary>
        /// Accessor for name field.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Accessor for description field.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Accessor for features field.
        /// </summary>
        public string Features
        {
            get { return features; }
            set { features = value; }
        }

        /// <summary>
        /// Accessor for information field.
        /// </summary>
        public string Information
        {
            get { return information; }
            set { information = value; }
        }

        /// <summary>
        /// Parses category from element.
        /// </summary>
        /// <param name="categoryElem">XElement to be parsed</param>
        /// <returns>The parsed category</returns>
        public static Category ParseCategory(XElement categoryElem)
        {
            // Never returns null; a category with no attributes and no text has all four fields
            // empty.
            var category = new Category();

            // Each attribute is optional; a missing attribute leaves the field at its empty-string
            // default rather than null.
            var attribute = categoryElem.Attribute("name");
            if (attribute != null && attribute.Name == "name") category.Name = attribute.Value;

            attribute = categoryElem.Attribute("description");
            if (attribute != null && attribute.Name == "description")
                category.Description = attribute.Value;

            attribute = categoryElem.Attribute("features");
            if (attribute != null && attribute.Name == "features") category.Features = attribute.Value;

            // Value joins all descendant text of the element, so nested markup is flattened into
            // plain text here.
            category.Information = categoryElem.Value;

            return category;
        }
    }
}

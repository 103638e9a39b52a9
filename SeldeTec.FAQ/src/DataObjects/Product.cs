using System;
using System.Xml.Linq;

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Remapping of xml structure product element into property class.
    /// </summary>
    public class Product
    {
        #region private members

        private string id = string.Empty;
        private string name = string.Empty;
        private string type = string.Empty;
        private string platform = string.Empty;

        #endregion private members

        /// <summary>
        /// Accessors for id
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Accessor for name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Accessor for type
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Accesor for platform
        /// </summary>
        public string Platform
        {
            get { return platform; }
            set { platform = value; }
        }

        /// <summary>
        /// Parses element into property class
        /// </summary>
        /// <param name="productElem">XElement containing to be parsed data</param>
        /// <returns>The parsed product</returns>
        public static Product ParseProduct(XElement productElem)
        {
            var product = new Product();

            // Product fields are read from child elements, unlike Category, which reads
            // attributes.
            var element = productElem.Element("id");
            if (element != null && element.Name == "id") product.Id = element.Value;

            element = productElem.Element("name");
            if (element != null && element.Name == "name") product.Name = element.Value;

            element = productElem.Element("type");
            if (element != null && element.Name == "type") product.Type = element.Value;

            element = productElem.Element("platform");
            if (element != null && element.Name == "platform")
                product.Platform = element.Value;

            // Missing child elements leave fields empty, so several products can share an empty
            // Name.
            return product;
        }

        /// <summary>
        /// Returns product name without compny hardcoded 'nokia'-name
        /// </summary>
        /// <param name="productName">String to be predeeeed</param>
        /// <returns>Parsed product name.</returns>
        public static string GetProductNameWithoutCompanyName(string productName)
        {
            if (!string.IsNullOrEmpty(productName))
            {
                // Only the first occurrence is removed, with any case. For example "Nokia Lumia
                // 920" gives "Lumia 920", and "my nokia phone" gives "my  phone" with the inner
                // double space kept.
                if (productName.ToLower().IndexOf("nokia", StringComparison.Ordinal) != -1)
                {
                    return
                        productName.Remove(
                            productName.ToLower().IndexOf("nokia", StringComparison.Ordinal), 5)
                                   .Trim();
                }

                return productName;
            }

            // Null and empty input both give an empty string.
            return string.Empty;
        }
    }
}

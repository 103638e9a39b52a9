using System.Collections.Generic;
using CommonLocalization;

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Container for server related data.<br>
    /// Contains publically accessible fields for Name, BaseAddress</br>
    /// Contains internal fields for baseAddressPart1, baseAddressPart2, baseAddressPort
    /// </summary>
    public class ServerObject
    {
        #region private members

        private Dictionary<string, Product> products = null;

        #endregion private members

        /// <summary>
        /// Public constructor for ServerObject.
        /// </summary>
        /// <param name="name">Alias for server may not have spaces. If server hosts faq from multiple locales append locale like 'name-locale'</param>
        /// <param name="baseAddressBeforePort">Http addess to be used without port. Can contain path</param>
        /// <param name="baseAddressAfterPort">Usually locale. May contain path.</param>
        public ServerObject(string name, string baseAddressBeforePort, string baseAddressAfterPort)
            : this(name, baseAddressBeforePort, -1, baseAddressAfterPort)
        {}

        /// <summary>
        /// Base address from before service port.
        /// Combined with port creates most part of final base address.
        /// </summary>
        private readonly string baseAddressPart1 = string.Empty;

        /// <summary>
        /// Post service port base address. <br>Usually something like '/faq/locale'.</br>
        /// </summary>
        private readonly string baseAddressPart2 = string.Empty;

        /// <summary>
        /// Default port is Http default, 80.
        /// </summary>
        private int baseAddressPort = 80;

        /// <summary>
        /// Public constructor for ServerObject.
        /// </summary>
        /// <param name="name">Alias for server may not have spaces. If server hosts faq from multiple locales append locale like 'name-locale'</param>
        /// <param name="baseAddressBeforePort">Http addess to be used without port. Can contain path</param>
        /// <param name="port">Port to use. Values of 0 or less keep the default port.</param>
        /// <param name="baseAddressAfterPort">Usually locale. May contain path.</param>
        public ServerObject(string name, string baseAddressBeforePort, int port, string baseAddressAfterPort)
        {
            Name = name;
            baseAddressPart1 = baseAddressBeforePort;

            // Zero or a negative port keeps 80, so BaseAddress always includes a port.
            if (port > 0)
            { BaseAddressPort = port; }
            baseAddressPart2 = baseAddressAfterPort;
        }

        /// <summary>
        /// Friendly name for server-port pair.
        /// Should be empty free. If multiple servers with same locale, append localename.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Returns http connection port tu use.
        /// </summary>
        public int BaseAddressPort
        {
            get { return baseAddressPort; }
            private set { baseAddressPort = value; }
        }

        /// <summary>
        /// Returns whole http address untile locale
        /// </summary>
        public string BaseAddress
        {
            get
            {
                if (BaseAddressPort > 0)
                {
                    return baseAddressPart1 + ':' + BaseAddressPort + baseAddressPart2;
                }
                return baseAddressPart1 + baseAddressPart2;
            }
        }

        /// <summary>
        /// Property dictionary of supported products.<br />
        /// Name:Product</br>
        /// </summary>
        public Dictionary<string, Product> Products
        {
            get
            {
                if (products == null) { products = new Dictionary<string, Product>(); }
                return products;
            }
        }

        /// <summary>
        /// Generates locale key in form 'Languagename (Name)'.
        /// </summary>
        /// <param name="locale"></param>
        /// <returns></returns>
        public static string GenerateLocaleKey(Locale locale)
        {
            // For example Languagename "Suomi" and Name "fi-FI" give "Suomi (fi-FI)".
            return locale.Languagename + " (" + locale.Name + ")";
        }

        /// <summary>
        /// Internal interface to maintain servers product dictionary.
        /// Removes all first.
        /// </summary>
        /// <param name="products">List of product property classes </param>
        public void SetProducts(List<Product> products)
        {
            // The dictionary is replaced, not merged.
            Products.Clear();

            foreach (Product product in products)
            {
                try
                {
                    // Products are keyed by Name, so for duplicate names the first one wins and
                    // later ones are dropped silently. A null Name throws ArgumentNullException,
                    // which is not caught here.
                    Products.Add(product.Name, product);
                }
                catch (System.ArgumentException)
                {
                    //do nothing
                }
            }
        }
    }
}

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Content locale
    /// </summary>
    public class Locale
    {
        #region private members

        /// <summary>
        /// Empty-string defaults keep a Locale built without values from yielding null in keys such
        /// as ServerObject.GenerateLocaleKey.
        /// </summary>
        private string name = string.Empty;
        private string countrycode = string.Empty;
        private string countryname = string.Empty;
        private string languagecode = string.Empty;
        private string languagename = string.Empty;

        #endregion private members

        /// <summary>
        /// Full code, for example fi-FI.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Country code, for example FI.
        /// </summary>
        public string Countrycode
        {
            get { return countrycode; }
            set { countrycode = value; }
        }

        /// <summary>
        /// Country name in local language, for example Suomi.
        /// </summary>
        public string Countryname
        {
            get { return countryname; }
            set { countryname = value; }
        }

        /// <summary>
        /// Language code, for example fi.
        /// </summary>
        public string Languagecode
        {
            get { return languagecode; }
            set { languagecode = value; }
        }

        /// <summary>
        /// Language name included in locale, for example  Suomi.
        /// </summary>
        public string Languagename
        {
            get { return languagename; }
            set { languagename = value; }
        }
    }
}

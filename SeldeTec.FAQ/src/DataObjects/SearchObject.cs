using System.Globalization;
using CommonLocalization;

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Search option properties class.
    /// </summary>
    public class SearchObject
    {
        #region private members

        private string selectedProduct;
        private string selectedCategory;
        private string selectedTextQuery;

        private SEARCHFIELD metaField;
        /// <summary>
        /// The default fetch type is meta fetching, so a new object without a set type fetches
        /// search meta.
        /// </summary>
        private FETCHERSTATE fetchType = FETCHERSTATE.FETCHING_SEARCHMETA;

        #endregion private members

        /// <summary>
        /// Common constructor for search object.
        /// Search fetching called without parameters will use current language and selected product.
        /// </summary>
        public SearchObject()
        {
            // Content fetches need this set, otherwise the content fetch does nothing.
            FaqContentObject = null;
        }

        /// <summary>
        /// 2nd public constructor for search object.
        /// </summary>
        /// <param name="selectedLanguage">CultureInfo for Product and faq list queries</param>
        public SearchObject(CultureInfo selectedLanguage)
        {
            FaqContentObject = null;
            SelectedLanguage = selectedLanguage;
        }

        /// <summary>
        /// Accessor for CultureInfo backed -field.
        /// Null means the current language is used.
        /// </summary>
        public CultureInfo SelectedLanguage { get; private set; }

        /// <summary>
        /// Additional conversion backend for parsing faq related url params
        /// </summary>
        public string SelectedLanguageFormated
        {
            get
            {
                // A null SelectedLanguage is resolved when read, so the result follows later
                // changes to the current language.
                CultureInfo culture = SelectedLanguage == null
                                        ? LocalizationManager.Instance().CurrentLanguage
                                        : SelectedLanguage;
                // Hyphens become underscores for URL parameters, for example "fi-FI" becomes
                // "fi_FI".
                return culture.IetfLanguageTag.Replace("-", "_");
            }
        }

        /// <summary>
        /// Accessor for string backed -SelectedProduct field.
        /// Should contain Name atribute (xml product elem) attribute.
        /// Should never contain NULL.
        /// Can contain empty string if product not set.
        /// </summary>
        public string SelectedProduct
        {
            get
            {
                // A null assignment is turned into an empty string on the next read, so readers
                // never get null.
                if (selectedProduct == null) { selectedProduct = string.Empty; }
                return selectedProduct;
            }
            set { selectedProduct = value; }
        }

        /// <summary>
        /// Accessor for string backed -SelectedCategory -field.
        /// Should contain Name atribute (xml product elem) attribute.
        /// Should never contain NULL.
        /// Can contain empty string if category not set.
        /// </summary>
        public string SelectedCategory
        {
            get
            {
                if (selectedCategory == null) { selectedCategory = string.Empty; }
                return selectedCategory;
            }
            set { selectedCategory = value; }
        }

        /// <summary>
        /// Accessor for string backed -SelectedTextQuery -field. 
        /// Should never contain null.
        /// Can contain empty string if text query not set.
        /// </summary>
        public string SelectedTextQuery
        {
            get
            {
                if (selectedTextQuery == null)
                {
                    selectedTextQuery = string.Empty;
                }
                return selectedTextQuery;
            }
            set
            {
                selectedTextQuery = value;
            }
        }

        /// <summary>
        /// Accessor for internal -metaField field.
        /// </summary>
        public SEARCHFIELD MetaField
        {
            get { return metaField; }
            set { metaField = value; }
        }

        /// <summary>
        /// Accessor for -fetchType field.
        /// Allowed is stateset FETCHING_FAQLIST, FETCHING_FAQCONTENT or FETCHING_SEARCHMETA.
        /// Any other throws InvalidOperationException.
        /// </summary>
        public FETCHERSTATE FetchType
        {
            get { return fetchType; }
            set
            {
                // Only the three fetching states can be stored; any other state is rejected here
                // so a SearchObject never holds a non-fetch state.
                switch (value)
                {
                    case FETCHERSTATE.FETCHING_SEARCHMETA:
                    case FETCHERSTATE.FETCHING_FAQLIST:
                    case FETCHERSTATE.FETCHING_FAQCONTENT:
                        fetchType = value;
                        break;
                    default:
                        throw new System.InvalidOperationException(
                            string.Format("{0} is not a fetching type.", value));
                }
            }
        }

        /// <summary>
        /// Fetching content requires content reference; this is how Fetcher knows the articles content's API path.
        /// Do not forget FetchType
        /// </summary>
        public FAQObject FaqContentObject { get; set; }
    }
}

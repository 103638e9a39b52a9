using System;
using System.Linq;
using System.Xml.Linq;
using SeldeTec.Tracer;

namespace SeldeTec.FAQ.DataObjects
{
    /// <summary>
    /// Remapping of xml structure appEntry element into property class.
    /// </summary>
    public class FAQObject
    {
        #region private members

        private DateTime modifiedDate;
        private DateTime publishingDate;
        private string id;
        private string apiPath;
        private string title = "-";
        private string type;
        private string source;
        private string locale;
        private string xdbTime;

        private bool faqContentHTLMFetched;
        private XDocument faqContentHTLM;
        private byte[] faqContentData;

        #endregion private members

        /// <summary>
        /// Public constructor for class FAQObject.
        /// </summary>
        /// <param name="id">Identifier for single faq article</param>
        /// <param name="type">Requested go-to operation, for example application.<br>Can be used as way to decode data from id -field.</br></param>
        /// <param name="source">Developer or Suportal<br>Not used at all</br></param>
        /// <param name="locale">Localization code for content</param>
        /// <param name="title">Maps to title element in xml structure</param>
        /// <param name="modifiedDate">Maps to modificationDate element xml structure<br>Use date and time of last modification of given article.</br></param>
        /// <param name="publishingDate">Maps to publishDate element xml structure<br>Date time to point initial publishing.</br></param>
        /// <param name="apipath">URL to content.</param>
        /// <param name="xdbtime">Not used at all.</param>
        public FAQObject(string id, string type, string source, string locale, 
            string title, DateTime modifiedDate, DateTime publishingDate, 
            string apipath, string xdbtime)
        {
            // Null strings are accepted here; the getters below turn them into empty strings on
            // first read.
            Id = id;
            Type = type;
            Source = source;
            Locale = locale;
            Title = title;

            this.modifiedDate = modifiedDate;
            this.publishingDate = publishingDate;

            ApiPath = apipath;
            XDBTime = xdbtime;
        }

        /// <summary>
        /// Id for single article.
        /// </summary>
        protected string Id
        {
            get
            {
                if (id == null) { id = string.Empty; }
                return id;
            }
            private set { id = value; }
        }
        /// <summary>
        /// Title of article.
        /// Can be used to display article content.
        /// Faq article content * cannot * have own h1 elements.
        /// </summary>
        public string Title
        {
            get
            {
                // Both null and empty titles read back as "-", so a blank title is never shown.
                if (string.IsNullOrEmpty(title)) { title = "-"; }
                return title;
            }
            private set { title = value; }
        }

        /// <summary>
        /// String conversion for accessing backed DateTime modifiedDate.
        /// </summary>
        public string ModifiedDateString
        {
            get
            {
                // The format follows the current thread culture, so the same date can read
                // differently per user setting. A default DateTime gives the year-one date.
                return modifiedDate.ToShortDateString();
            }
        }

        /// <summary>
        /// String conversion for accessing backed DateTime publishingDate.
        /// </summary>
        public string PublishingDateString
        {
            get
            {
                return publishingDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Returns URI string which can be queried for faq article content.
        /// </summary>
        public string ApiPath
        {
            get
            {
                if (apiPath == null) { apiPath = string.Empty; }
                return apiPath;
            }
            private set { apiPath = value; }
        }

        /// <summary>
        /// Content type, for example application.
        /// </summary>
        protected string Type
        {
            get
            {
                if (type == null) { type = string.Empty; }
                return type; 
            }
            private set { type = value; }
        }

        /// <summary>
        /// Locale for article, for example fi-FI.
        /// </summary>
        protected string Locale
        {
            get
            {
                if (locale == null) { locale = string.Empty; }
                return locale;
            }
            private set { locale = value; }
        }

        /// <summary>
        /// Content source, Developer or Suportal.
        /// Not Used.
        /// </summary>
        protected string Source
        {
            get
            {
                if (source == null) { source = string.Empty; }
                return source;
            }
            private set { source = value; }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        protected string XDBTime
        {
            get
            {
                if (xdbTime == null) { xdbTime = string.Empty; }
                return xdbTime;
            }
            private set { xdbTime = value; }
        }

        /// <summary>
        /// Content data.
        /// Contains article content payload in xml format.
        /// Use localization key to localize title of article.
        /// </summary>
        public XDocument FaqContentXHTLM
        {
            get
            {
                // Until content has been set, each read of an unfetched object returns a new empty
                // XDocument, and that document is not kept as content.
                if (!faqContentHTLMFetched || faqContentHTLM == null) {
                    faqContentHTLM = new XDocument();
                }
                return faqContentHTLM; 
            }
            // Setting either content property marks the object fetched, even when the value set is
            // null.
            set { faqContentHTLM = value;
                faqContentHTLMFetched = true;
            }
        }

        /// <summary>
        /// Content status.<br>
        /// This value should be accessed first. Then call </br>
        /// FaqContentXHTLM and FaqContentData respectively;<br>
        /// NOTE FaqContentXHTLM is prioritized content accessor.</br></summary>
        public bool FaqContentHtlmFetched
        {
            // Set by either content setter and never cleared, so it stays true once any content
            // has been assigned.
            get { return faqContentHTLMFetched; }
        }

        /// <summary>
        /// Content bytes.
        /// This value should be accessed only if FaqContentHtlmFetched is true.
        /// </summary>
        public byte[] FaqContentData
        {
            get
            {
                // Before any content is set this returns an empty array, never null.
                if (!faqContentHTLMFetched || faqContentData == null)
                {
                    faqContentData = new byte[0];
                }
                return faqContentData; 
            }
            set
            {
                faqContentData = value;
                faqContentHTLMFetched = true;
            }
        }
    }
}

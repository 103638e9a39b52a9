using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Text;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using SeldeTec.FAQ.DataObjects;

namespace SeldeTec.FAQ
{
    /// <summary>
    /// Single shared instance, reached through Instance, that runs one fetch at a time. Each fetch
    /// sets a FETCHING_ state and starts a thread that only builds the request and starts an async
    /// download. Completion, failure or timeout is reported as a FetcherState change raised on
    /// FEvent.
    /// </summary>
    public class FaqFetcher : IDisposable
    {
        /// <summary>
        /// With the 100 ms step, the monitor checks at most 5000 / 100 = 50 times. A fetch still in
        /// its fetching state after about 5 s is failed.
        /// </summary>
        private const int MaxFetchTimeMilliseconds = 5000; 
        private const int FetchCheckTimeStepMilliseconds = 100; 
        /// <summary>
        /// Reference point for CurrentTimeStamp, and the date given to FAQ items whose dates are
        /// missing or cannot be parsed.
        /// </summary>
        private static readonly DateTime StartOfEpoch = new DateTime(1970, 1, 1);

        // Used fixed category strings.
        private const string WhatsNewCategoryInformation = "whatsnew"; 
        /// <summary>
        /// FetchFaqListRun adds no category parameter for an empty category, so selecting this
        /// applies no category filter.
        /// </summary>
        private const string AllCategoryInformation = "";
        private static FaqFetcher instance;
        /// <summary>
        /// Shared by FetchAbort and the start of the meta download. A thread abort therefore cannot
        /// fall between subscribing the callback and starting the download.
        /// </summary>
        private readonly object fetchAbortLock = new object();

        private Dictionary<string, Category> categories;
        private Exception error; // Keeps the exception.
        private SecureString apiKey;
        private List<FAQObject> resultFAQList;
        private FETCHERSTATE fetcherState;
        private WebClient client;
        private Thread faqThread;
        private SearchObject searchCache;
        private ServerObject server;
        private FAQObject selectedFaqObject;
        public delegate void FetchEventHandler(FaqFetcher sender, EventArgs e);

        /// <summary>
        /// Raised with FetchStateEvent on state changes and with InfoEventArgs for messages;
        /// handlers tell them apart by type.
        /// </summary>
        public event FetchEventHandler FEvent;

        /// <summary>
        /// Creates a client on the first read after the field is null. PrepareClient nulls it to
        /// get a fresh client with no headers or handlers.
        /// </summary>
        private WebClient Client
        {
            get
            {
                if (this.client == null)
                {
                    this.client = new WebClient();
                }

                return this.client;
            }
            set
            {
                this.client = value;
            }
        }

        private FaqFetcher()
        {
        }

        public static FaqFetcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FaqFetcher();
                }

                return instance;
            }
        }

        public Exception Error // Property: access to the stored exception
        {
            get { return this.error; }
            private set { this.error = value; }
        }

        /// <summary>
        /// Write-only: each assignment raises FEvent at once. Unlike FetcherState, no
        /// NullReferenceException is caught here, so FEvent needs a subscriber.
        /// </summary>
        public string InfoMsg
        {
            set
            {
                var eventArgs = new InfoEventArgs { Info = value };
                this.FEvent(this, eventArgs);
            }
        }

        private SearchObject SearchCache
        {
            get
            {
                if (this.searchCache == null)
                {
                    this.searchCache = new SearchObject();
                }

                return this.searchCache;
            }
        }

        /// <summary>
        /// The key is read from SecureStorageUtil once and cached as a SecureString, and every read
        /// returns it as a plain string. Assigning null drops the cache so the next read loads it
        /// again; other values are ignored.
        /// </summary>
        private string ApiKey
        {
            get
            {
                if (apiKey == null)
                {
                    this.apiKey = SecureStorageUtil.GetAPIKey();
                }
                return SecureStorageUtil.SecureStringToString(this.apiKey);
            }
            set
            {
                if (value == null)
                {
                    this.apiKey = null;
                }
            }
        }

        /// <summary>
        /// Milliseconds since 1970-01-01, taken from UTC now; 1.5 s past the epoch gives 1500. Sent
        /// in the Timestamp header.
        /// </summary>
        public static long CurrentTimeStamp
        {
            get
            {
                return (long)(DateTime.UtcNow - StartOfEpoch).TotalMilliseconds;
            }
        }

        /// <summary>
        /// List fetches append their items here. FetchFaqList clears it only when it actually
        /// starts a new fetch.
        /// </summary>
        public List<FAQObject> ResultFAQList
        {
            get
            {
                if (this.resultFAQList == null)
                {
                    this.resultFAQList = new List<FAQObject>();
                }

                return this.resultFAQList;
            }
        }

        // Use fixed type category for now.
        private Category WhatsNewCategory
        {
            get
            {
                // A new object on each read; its Name doubles as the key, see GenerateCategoryKey.
                return new Category { Name = "WhatsNewCategory", Information = WhatsNewCategoryInformation };
            }         
        }
        public string WhatsNewCategoryKey
        {
            get
            {
                return GenerateCategoryKey(this.WhatsNewCategory);
            }
        }
        private Category AllCategory
        {
            get
            {
                return new Category { Name = "AllCategory", Information = AllCategoryInformation };
            }         
        }

        public FETCHERSTATE FetcherState
        {
            get
            {
                return this.fetcherState;
            }

            set
            {
                // Don't broadcast new state if the old state remains.
                if (value != this.fetcherState)
                {
                    FetchStateEvent eventArgs = new FetchStateEvent();
                    eventArgs.Handled = false;
                    eventArgs.State = value;
                    eventArgs.PreviousState = fetcherState;
                    // Tests the old state: FetchedField is filled only when leaving a fetching
                    // state, so SUCCESS or FAIL events carry the field just fetched.
                    if (fetcherState == FETCHERSTATE.FETCHING_FAQCONTENT || fetcherState == FETCHERSTATE.FETCHING_FAQLIST || fetcherState == FETCHERSTATE.FETCHING_SEARCHMETA)
                    {
                        // SearchCache is valid when fetching.
                        eventArgs.FetchedField = SearchCache.MetaField;
                    }
                    else
                    {
                        eventArgs.FetchedField = SEARCHFIELD.NONE; 
                    }
                    eventArgs.Info = "State changed from " + fetcherState + " to " + value + ".";
                    // Stored before raising, so handlers that read FetcherState or start the next
                    // fetch see the new state. Handlers run on whatever thread sets the state: the
                    // caller, a download callback or the monitor task.
                    this.fetcherState = value;
                    try 
                    {
                        // A NullReferenceException from a missing subscriber or from inside a
                        // handler is swallowed here.
                        this.FEvent(this, eventArgs);
                    } 
                    catch(NullReferenceException)
                    {
                        // ignored
                    }
                }
            }
        }
        public string AllCategoryKey
        {
            get
            {
                return GenerateCategoryKey(this.AllCategory);
            }
        }

        public Dictionary<string, Category> Categories
        {
            get
            {
                if (this.categories == null)
                {
                    this.categories = new Dictionary<string, Category>();
                }
                return categories;
            }
        }
        public FAQObject SelectedFaqObject
        {
            get { return selectedFaqObject; }
        }

        public void Initialize()
        {
            // Only the first call, from UNINITIALIZED, does anything; later calls keep the server.
            if (this.FetcherState == FETCHERSTATE.UNINITIALIZED)
            {
                // Missing settings fall back to the default address and port -1. A non-numeric
                // port makes int.Parse throw and leaves the state UNINITIALIZED.
                this.server = new ServerObject("NCSS PROD", ConfigurationManager.AppSettings["FaqServerAddress"] ?? "http://ncss.example", int.Parse(ConfigurationManager.AppSettings["FaqServerPort"] ?? "-1"), "/ncssrest/service/");
                this.FetcherState = FETCHERSTATE.IDLE;
            }
        }
        
        public void Dispose()
        {
            // Call class member Dispose(bool disposing) and mark Dispose Suppression.
            // the GC does not need to call the object's Finalizer method.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Replaces all categories, keyed by Name. Of two categories with the same name, the first
        /// is kept. A null name makes Add throw ArgumentNullException, which is an
        /// ArgumentException, so that category is skipped too. An empty list leaves no categories.
        /// </summary>
        public void SetCategories(List<Category> categories)
        {
            this.Categories.Clear(); // Clear the categories to set new ones again.
            foreach (Category cate in categories)
            {
                try
                {
                    string cateKey = GenerateCategoryKey(cate);
                    this.Categories.Add(cateKey, cate);
                }
                catch (ArgumentException)
                {
                    // ignore since we don't want to add duplicates anyway...
                }
            }
        }
        
        /// <summary>
        /// Returns to IDLE after a SUCCESS or FAIL has been handled; it does not stop a running
        /// fetch.
        /// </summary>
        public void FetchFinishAcknowledged()
        {
            this.FetcherState = FETCHERSTATE.IDLE;
        }

        /// <summary>
        /// Acts only on a meta fetch: the state passes through ABORT, the thread is stopped, and
        /// IDLE is set before the callback runs. In IDLE the callback runs at once; in any other
        /// state it is dropped. DynamicInvoke passes no arguments, so the callback must take none.
        /// </summary>
        public void FetchMetaAbort(Delegate callback = null)
        {
            if (this.FetcherState == FETCHERSTATE.FETCHING_SEARCHMETA)
            {
                this.FetcherState = FETCHERSTATE.ABORT;
                this.FetchAbort();
                this.FetcherState = FETCHERSTATE.IDLE;
                if (callback != null)
                {
                    callback.DynamicInvoke();
                }
            }
            else if (this.FetcherState == FETCHERSTATE.IDLE && callback != null)
            {
                callback.DynamicInvoke();
            }
        }

        /// <summary>
        /// productName is resolved through the server's product list, so Initialize must have run
        /// first. An unknown name gives a null product and no product_id parameter.
        /// </summary>
        public void FetchFaqList(string productName, string categoryKey = null, string textQuery = null)
        {
            // The cache below is rewritten even when the fetch is then refused. The refusal's FAIL
            // no longer matches the running fetch's FetchType, so that fetch's callback discards
            // its result.
            this.FetcherState = FETCHERSTATE.FETCHING_FAQLIST;

            // Build the SearchCache.
            this.SearchCache.SelectedProduct = this.GetProductForSearch(productName);
            this.SearchCache.SelectedTextQuery = textQuery; // Keep original.
            this.SearchCache.MetaField = SEARCHFIELD.NONE; // Set meta search field.
            this.SearchCache.FetchType = FETCHERSTATE.FETCHING_FAQLIST;
            this.SearchCache.FaqContentObject = null;
            this.SearchCache.SelectedCategory = this.GetCategoryForSearch(categoryKey); // Proceed when categories is fetched.
            
            // Only launch fetch when no previous fetch. (Fetch queue does not exist)
            if (this.faqThread == null || !this.faqThread.IsAlive)
            {
                // Cleared only here, just before a new thread starts; a refused call leaves the
                // previous results.
                this.ResultFAQList.Clear();
                
                // Creates a new thread to do the fetching in order to avoid 
                // blocking the UI thread.
                this.faqThread = new Thread(this.FetchFaqListRun);
                this.faqThread.Start();
                // Starts the timeout watch, which ends as soon as the state leaves
                // FETCHING_FAQLIST.
                this.MonitorFetching(FETCHERSTATE.FETCHING_FAQLIST);
            }
            else
            {
                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }
        
        /// <summary>
        /// The item is remembered as the selection even when the fetch is refused. A null item
        /// makes the fetch fail at once on its thread.
        /// </summary>
        public void FetchFaqContent(FAQObject item)
        {
            this.FetcherState = FETCHERSTATE.FETCHING_FAQCONTENT;
                        
            // Build the SearchCache.
            this.SearchCache.MetaField = SEARCHFIELD.NONE; // Set meta search field.
            this.SearchCache.FetchType = FETCHERSTATE.FETCHING_FAQCONTENT;
            this.SearchCache.FaqContentObject = item;
            this.selectedFaqObject = item;

            // Only launch fetch when no previous fetch. (Fetch queue does not exist)
            if (this.faqThread == null || !this.faqThread.IsAlive)
            {
                // Creates a new thread to do the fetching in order to avoid 
                // blocking the UI thread.
                this.faqThread = new Thread(this.FetchFaqContentRun);
                this.faqThread.Start();
                this.MonitorFetching(FETCHERSTATE.FETCHING_FAQCONTENT);
            }
            else
            {
                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }
        
        /// <summary>
        /// productKey goes through GetProductForSearch, so it is matched against product names.
        /// </summary>
        public void FetchMeta(SEARCHFIELD metatype, string productKey = null)
        {
            this.FetcherState = FETCHERSTATE.FETCHING_SEARCHMETA;

            // Build the SearchCache.
            this.SearchCache.SelectedProduct = this.GetProductForSearch(productKey);
            this.SearchCache.MetaField = metatype;
            this.SearchCache.FetchType = FETCHERSTATE.FETCHING_SEARCHMETA;
            this.SearchCache.FaqContentObject = null;

            // Finish if we have the data already.
            if (this.SearchCache.MetaField == SEARCHFIELD.NONE || 
                this.SearchCache.MetaField == SEARCHFIELD.TEXTQUERY)
            {
                // NONE and TEXTQUERY need nothing from the server, so they succeed without a
                // thread.
                this.FetcherState = FETCHERSTATE.SUCCESS;
            } 
            // Only launch fetch when no previous fetch. (Fetch queue does not exist)
            else if (this.faqThread == null || !this.faqThread.IsAlive)
            {
                // Creates a new thread to do the fetching in order to avoid 
                // blocking the UI thread.
                this.faqThread = new Thread(this.FetchMetaRun);
                this.faqThread.Start();
                this.MonitorFetching(FETCHERSTATE.FETCHING_SEARCHMETA);
            }
            else
            {
                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }
        
        // Generates FAQ category key from the category name.
        private static string GenerateCategoryKey(Category category)
        {
            // Only Name is used, so categories with equal names share one key.
            return category.Name;
        }
        /// <summary>
        /// Only "\n" is replaced; "A\r\nB" becomes "A\r B".
        /// </summary>
        private static string RemoveIllegalCharacters(string str)
        {
            str = str.Replace("\n", " ");
            return str;
        }
        // Create proper struct of information.
        private static FAQObject CreateFaqObject(XElement itemElem)
        {
            string id = string.Empty; 
            string type = string.Empty; 
            string source = string.Empty; 
            string locale = string.Empty; 
            string title = string.Empty; 
            DateTime modifyDate; 
            DateTime releaseDate; 
            string apipath = string.Empty; 
            string xdbtime = string.Empty;

            XElement currElem;
            string modifyDateStr, releaseDateStr;

            // Parse the values.
            currElem = itemElem.Element("id");
            if (currElem != null && currElem.Name == "id")
            {
                id = currElem.Value;
            }

            currElem = itemElem.Element("type");
            if (currElem != null && currElem.Name == "type")
            {
                type = currElem.Value;
            }

            currElem = itemElem.Element("source");
            if (currElem != null && currElem.Name == "source")
            {
                source = currElem.Value;
            }

            currElem = itemElem.Element("locale");
            if (currElem != null && currElem.Name == "locale")
            {
                locale = currElem.Value;
            }

            currElem = itemElem.Element("title");
            if (currElem != null && currElem.Name == "title")
            {
                title = RemoveIllegalCharacters(currElem.Value);
            }

            currElem = itemElem.Element("modifydate");
            if (currElem != null && currElem.Name == "modifydate")
            {
                modifyDateStr = currElem.Value;
                if (!DateTime.TryParse(modifyDateStr, out modifyDate))
                {
                    // Failed to parse given modify date, defaultly set 1.1.1970.
                    modifyDate = StartOfEpoch;
                }
            }
            else
            {
                // modifydate was missing, defaultly set 1.1.1970.
                modifyDate = StartOfEpoch;
            }

            currElem = itemElem.Element("releasedate");
            if (currElem != null && currElem.Name == "releasedate")
            {
                releaseDateStr = currElem.Value;
                if (!DateTime.TryParse(releaseDateStr, out releaseDate))
                {
                    // Failed to parse given release date, defaultly set 1.1.1970.
                    releaseDate = StartOfEpoch;
                }
            }
            else
            {
                // releasedate was missing, defaultly set 1.1.1970.
                releaseDate = StartOfEpoch;
            }
            currElem = itemElem.Element("apipath");
            if (currElem != null && currElem.Name == "apipath")
            {
                apipath = currElem.Value;
            }

            currElem = itemElem.Element("xdbtime");
            if (currElem != null && currElem.Name == "xdbtime")
            {
                xdbtime = currElem.Value;
            }

            return new FAQObject(
                id, type, source, locale, 
                title, modifyDate, releaseDate, 
                apipath, xdbtime);
        }
        /// <summary>
        /// There is no finalizer, so only Dispose() reaches this, with true; only the web client is
        /// released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Free resources of private members if disposing.
            if (disposing && this.client != null)
            {
                this.client.Dispose();
            }
        }

        // Fetch the FAQ content from the NCSS service.
        private void FetchFaqContentRun()
        {
            if (this.selectedFaqObject == null)
            {
                // On the fetch thread, FetchFailAbort aborts that very thread, so nothing after it
                // runs.
                this.FetchFailAbort();
            }
            else
            {
                // Try to fetch the content data and post it when fetch is complete.
                try
                {
                    this.PrepareClient("content");

                    // Fetch FAQ according to selected item and different options.
                    this.Client.DownloadDataCompleted += this.FetchFaqContentCallback;
                    string path = this.selectedFaqObject.ApiPath;
                    // ApiPath is resolved against a base address ending in "content/". An absolute
                    // path makes the Uri constructor throw UriFormatException, and the fetch
                    // fails.
                    this.Client.DownloadDataAsync(new Uri(path, UriKind.Relative));
                }
                catch (Exception)
                {
                    this.FetchFailAbort();
                }
            }
        }

        // FaqContent download completed callback function.
        private void FetchFaqContentCallback(object sender = null, DownloadDataCompletedEventArgs e = null)
        {
            // Discard the fetch result if search parameters has been change during the fetch procedure and new fetch invoked.
            if (this.FetcherState != SearchCache.FetchType)
            {
                return;
            }

            // The fetch thread normally ended once the download started; this makes sure it is
            // gone before the result is applied.
            this.FetchAbort();

            // At Fetch complete check errors.
            if (e != null && e.Error == null)
            {
                this.Error = null;

                try
                {
                    // From fetched data, extract info strings into FAQ objects.
                    byte[] data = e.Result;
                    string content = Encoding.UTF8.GetString(data);
                    // Raw line breaks become spaces before parsing.
                    content = content.Replace("\n", " ");
                    XDocument htmlDoc = XDocument.Parse(content);
                    {
                        // The stored document carries no XML declaration.
                        htmlDoc.Declaration = null;
                        this.selectedFaqObject.FaqContentXHTLM = htmlDoc;
                    }
                }
                catch (XmlException exception)
                {
                    this.Error = exception;
                    this.FetcherState = FETCHERSTATE.FAIL;
                    return; // Old FAQObjects remains.
                }
                catch (System.Reflection.TargetInvocationException)
                {
                    this.FetcherState = FETCHERSTATE.FAIL;
                    return; // Old FAQObjects remains.
                }

                this.FetcherState = FETCHERSTATE.SUCCESS;
            }
            else
            {
                // Stores error information.
                if (e != null)
                {
                    this.Error = e.Error;
                }

                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }
        
        // Prepare client after timestamp or other variable has changed.
        private bool PrepareClient(string serviceType)
        {
            // Reading Client creates one if none exists, so Dispose always has a target, and
            // nulling it makes the next read build a new client. A fresh client per fetch starts
            // without headers or handlers from earlier fetches.
            this.Client.Dispose();
            this.Client = null;
            // The trailing "/" matters: relative paths such as "products" resolve under the
            // service segment instead of replacing it.
            this.Client.BaseAddress = this.server.BaseAddress + serviceType + "/";

            // Add headers.
            try
            {
                try
                {
                    // "Name:value" form. WebHeaderCollection.Add throws ArgumentException when the
                    // line is not a valid header, for example a key containing a line break.
                    this.Client.Headers.Add("Apikey:" + this.ApiKey);
                }
                catch (ArgumentException)
                {
                    // if custom api-key is missing, fallback to default and try again
                    SecureStorageUtil.UseDefaultPublicKey = true;
                    this.ApiKey = null;
                    this.InfoMsg = "Password was incorrect or Licence.dat is corrupted. Falling back to default API-key.";
                    this.Client.Headers.Add("Apikey:" + this.ApiKey);
                }
                // Taken per fetch, since every fetch prepares a new client.
                this.Client.Headers.Add("Timestamp:" + CurrentTimeStamp);
                this.Client.Headers.Add("Accept:application/ncom+xml");
                return true;
            }
            catch (Exception error)
            {
                Tracer.Tracer<FaqFetcher>.WriteError("Web client was not successfully initialized. Initializing failed because of illeagal header value. (" + error.Message + ")");
                this.Error = error;
                return false;
            }
        }

        // Fetch the FAQ questions/titles/list from the NCSS service.
        private void FetchFaqListRun()
        {
            // Paths are relative to ".../content/". For language L, category "C", product "P" and
            // text "a b" this gives
            // "L/FAQS?category=C&cnt=500&product_id=P&sort=recommended&textquery=a%20b". The
            // What's New case gives "L/whatsnew/P?cnt=500&fullcontent=false".
            try
            {
                string path;
                // Prepare the client headers for fetching the title list.
                this.PrepareClient("content");

                // Fetch information according to selected type. Parse and store list.
                this.Client.DownloadDataCompleted += this.FetchFaqListCallback;
                path = string.Empty; // AbsoluteUri
                string queryPath = string.Empty; // Path and query
                path += this.SearchCache.SelectedLanguageFormated + "/";

                // Special case for Whats New-service.
                if (string.CompareOrdinal(this.SearchCache.SelectedCategory, WhatsNewCategoryInformation) == 0)
                {
                    // Whats New-service.
                    path += "whatsnew/";
                    if (string.IsNullOrEmpty(this.SearchCache.SelectedProduct))
                    {
                        // Error is set first so FAIL handlers can read it; the abort ends the
                        // thread before the path is used.
                        this.Error = new Logics.Common.Exceptions.DeviceNotSelectedException("Missing product field value. Product is manditory for \"Whats New\"-service.");
                        this.FetchFailAbort();
                    }
                    path += this.SearchCache.SelectedProduct;
                    queryPath += queryPath.Length == 0 ? "?cnt=500" : "&cnt=500";
                    queryPath += queryPath.Length == 0 ? "?fullcontent=false" : "&fullcontent=false";
                }
                else // Normal FAQ-service.
                {
                    // The "?" goes into path, so the first query parameter needs no separator of
                    // its own.
                    path += "FAQS" + "?";

                    // Optional parameters.
                    if (!string.IsNullOrEmpty(this.SearchCache.SelectedCategory))
                    {
                        queryPath += queryPath.Length == 0 ? "category=" : "&category=";
                        queryPath += this.SearchCache.SelectedCategory;
                    }
                    queryPath += (queryPath.Length == 0) ? "cnt=500" : "&cnt=500";
                    if (!string.IsNullOrEmpty(this.SearchCache.SelectedProduct))
                    {
                        queryPath += queryPath.Length == 0 ? "product_id=" : "&product_id=";
                        queryPath += this.SearchCache.SelectedProduct;
                    }
                    queryPath += queryPath.Length == 0 ? "sort=recommended" : "&sort=recommended";
                    if (!string.IsNullOrEmpty(this.SearchCache.SelectedTextQuery))
                    {
                        queryPath += queryPath.Length == 0 ? "textquery=" : "&textquery=";
                        queryPath += Uri.EscapeDataString(this.SearchCache.SelectedTextQuery);
                    }
                }
                path += queryPath;
                this.Client.DownloadDataAsync(new Uri(path, UriKind.Relative));
            }
            catch (Exception)
            {
                this.FetchFailAbort();
            }
        }

        /// <summary>
        /// FaqItem download completed callback function.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments that contains the fetched data.</param>
        private void FetchFaqListCallback(object sender = null, DownloadDataCompletedEventArgs e = null)
        {
            // Discard the fetch result if search parameters has been change during the fetch procedure and new fetch invoked.
            if (this.FetcherState != SearchCache.FetchType)
            {
                return;
            }

            // Same reason as in FetchFaqContentCallback.
            this.FetchAbort();

            // At Fetch complete check errors.
            if (e != null && e.Error == null)
            {
                this.Error = null;

                try
                {
                    // From fetched data, extract info strings into FAQ objects.
                    byte[] data = e.Result;
                    string content = Encoding.UTF8.GetString(data);
                    XDocument xdoc = XDocument.Parse(content);
                    XElement resultsElement = xdoc.Root;
                    if (resultsElement.Name != "results")
                    {
                        resultsElement = resultsElement.Element("results");
                    }

                    resultsElement = resultsElement.Element("items");

                    XElement[] itemElems = resultsElement.Elements().ToArray();
                    // An XName's string includes any namespace, so only un-namespaced "item"
                    // elements match, in any letter case.
                    itemElems = itemElems.Where(elem => elem.Name.ToString().ToLower() == "item").ToArray();
                    foreach (XElement itemElem in itemElems)
                    {
                        FAQObject obj = CreateFaqObject(itemElem);
                        this.ResultFAQList.Add(obj); // Store objects.
                    }
                }
                catch (Exception exception) // Malformed XML, or no results or items element.
                {
                    this.Error = exception;
                    this.FetcherState = FETCHERSTATE.FAIL;
                    return; // Old FAQObjects remains.
                }

                this.FetcherState = FETCHERSTATE.SUCCESS;
            }
            else
            {
                // Stores error information.
                if (e != null)
                {
                    this.Error = e.Error;
                }

                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }

        /// <summary>
        /// Fetch the FAQ meta data (products or categories) from the NCSS services.
        /// </summary>
        private void FetchMetaRun()
        {
            try
            {
                string path = string.Empty;
                path += this.SearchCache.SelectedLanguageFormated + "/";
                switch (this.SearchCache.MetaField)
                {
                    case SEARCHFIELD.PRODUCT:
                        if (!this.PrepareClient("util"))
                        {
                            this.FetchFailAbort();
                        }
                        // Products come from the util service, not content.
                        path = "products";
                        break;
                    case SEARCHFIELD.CATEGORY:
                        if (!this.PrepareClient("content"))
                        {
                            this.FetchFailAbort();
                        }
                        path = string.Empty;
                        path += this.SearchCache.SelectedLanguageFormated;
                        path += "/userguidance";
                        // For language L and product P this gives
                        // "L/userguidance/P/metadata/category".
                        path += "/" + this.SearchCache.SelectedProduct;
                        path += "/metadata/category";
                        break;
                    default:
                         // NONE and TEXTQUERY are settled in FetchMeta and never get here; this
                         // exception is caught below and fails the fetch.
                         throw new InvalidOperationException("Unimplemented meta search attempted.");
                }

                /* 
                 * This fetch cannot stop twice if abort came at the execution time.
                 * Therefore the fetch is started under the abort lock, so an abort happening meanwhile waits for it.
                 */
                lock (this.fetchAbortLock)
                {
                    this.Client.DownloadDataCompleted += this.FetchMetaCallback;
                    this.Client.DownloadDataAsync(new Uri(path, UriKind.Relative));
                }
            }
            catch (Exception ex)
            {
                Tracer.Tracer<FaqFetcher>.WriteError(ex);
                this.FetchFailAbort();
            }
        }

        /// <summary>
        /// Category download completed callback function.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments that contains the fetched data.</param>
        private void FetchMetaCallback(object sender = null, DownloadDataCompletedEventArgs e = null)
        {
            // Discard the fetch result if search parameters has been change during the fetch procedure and new fetch invoked.
            if (this.FetcherState != SearchCache.FetchType)
            {
                return;
            }

            this.FetchAbort();

            // At Fetch complete check errors.
            if (e != null && e.Error == null)
            {
                this.Error = null;

                try
                {
                    /*
                     * From fetched data, extract info strings into objects.
                     * Items are contained in the 'results' XML elements.
                     */
                    byte[] data = e.Result;
                    string content = Encoding.UTF8.GetString(data);
                    XDocument xdoc = XDocument.Parse(content);
                    XElement resultsElement = xdoc.Root;
                    if (resultsElement.Name != "results")
                    {
                        resultsElement = resultsElement.Element("results");
                    }

                    switch (this.SearchCache.MetaField)
                    {
                        case SEARCHFIELD.NONE: // Generic
                        case SEARCHFIELD.PRODUCT:
                        case SEARCHFIELD.TEXTQUERY:
                            XElement[] productElems = resultsElement.Elements().ToArray();
                            productElems = productElems.Where(elem => elem.Name.ToString().ToLower() == "product").ToArray();
                            List<Product> products = new List<Product>();
                            foreach (XElement productElem in productElems)
                            {
                                products.Add(Product.ParseProduct(productElem));
                            }

                            this.server.SetProducts(products);
                            break;
                        case SEARCHFIELD.CATEGORY:                       
                            // Categories sit one level deeper, under results/valuelist. A missing
                            // valuelist throws NullReferenceException, which is caught below as
                            // FAIL.
                            resultsElement = resultsElement.Element("valuelist"); // Special case.
                            XElement[] valueElems = resultsElement.Elements().ToArray();
                            valueElems = valueElems.Where(elem => elem.Name.ToString().ToLower() == "value").ToArray();
                            List<Category> categories = new List<Category>();
                            foreach (XElement valueElem in valueElems)
                            {
                                categories.Add(Category.ParseCategory(valueElem));
                            }

                            // Replaces all known categories; an empty valuelist leaves none.
                            this.SetCategories(categories);
                            break;
                        default:
                            throw new InvalidOperationException("Unimplemented meta fetching for UNKNOWN-field.");
                    }
                }
                catch (XmlException exception)
                {
                    this.Error = exception;
                    this.FetcherState = FETCHERSTATE.FAIL;
                    return; // Old FAQObjects remains.
                }
                catch (Exception exception) // No results or valuelist element, for example.
                {
                    this.Error = exception;
                    this.FetcherState = FETCHERSTATE.FAIL;
                    return;
                }

                this.FetcherState = FETCHERSTATE.SUCCESS;
            }
            else
            {
                // Stores error information.
                if (e != null)
                {
                    this.Error = e.Error;
                }

                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }

        /// <summary>
        /// Needs Initialize, since server is set there. The name is passed through
        /// Product.GetProductNameWithoutCompanyName before lookup, and unknown names give null.
        /// </summary>
        private string GetProductForSearch(string prodName)
        {
            // Select the product id from products based on given name.
            string prodNameMod = Product.GetProductNameWithoutCompanyName(prodName);
            if (this.server.Products.ContainsKey(prodNameMod))
            {
                return this.server.Products[prodNameMod].Id;
            }
            return null;
        }

        /// <summary>
        /// Resolution order: null stays null, meaning no filter. A fetched category key gives its
        /// Information, the translated All key gives "", the translated What's New key gives
        /// "whatsnew", and anything else is sent as given. Fetched categories are checked first, so
        /// one named like a translated special key wins.
        /// </summary>
        private string GetCategoryForSearch(string cateKey)
        {
            // Select the category based on given key.
            if (cateKey == null)
            {
                return cateKey;
            }

            // Try to find from fetched categories.
            if (this.Categories.ContainsKey(cateKey))
            {
                return this.Categories[cateKey].Information;
            }

            // Check for all-category
            else if (string.CompareOrdinal(cateKey, CommonLocalization.LocalizationManager.GetTranslation(this.AllCategoryKey)) == 0)
            {
                return AllCategoryInformation;
            }

            // Check for the New-category.
            else if (string.CompareOrdinal(cateKey, CommonLocalization.LocalizationManager.GetTranslation(this.WhatsNewCategoryKey)) == 0)
            {
                return WhatsNewCategoryInformation;
            }
            else
            {
                return cateKey;
            }
        }

        /// <summary>
        /// Aborts the fetching thread.
        /// </summary>
        private void FetchAbort()
        {
            try
            {
                // Lock against multiple aborting also.
                lock (this.fetchAbortLock)
                {
                    // Aborting a thread that has already ended does nothing, which is the usual
                    // case when called from a download callback.
                    faqThread.Abort(); // "client.CancelAsync()" is not used here.
                }
            }
            catch (ThreadAbortException)
            {
                if (Thread.CurrentThread == this.faqThread)
                {
                    // The fetch thread aborted itself; let the abort propagate.
                    throw;
                }
            }

            // Wait until the fetch thread has stopped.
            while (this.faqThread.IsAlive && this.faqThread.ThreadState != ThreadState.Aborted)
            {
                Thread.CurrentThread.Join(FetchCheckTimeStepMilliseconds);
            }
        }

        private void FetchFailAbort()
        {
            // FAIL is raised before the abort because, on the fetch thread, the abort ends it and
            // nothing after would run.
            this.FetcherState = FETCHERSTATE.FAIL;
            this.FetchAbort();
        }

        // Check for fetching completed.
        private void MonitorFetching(FETCHERSTATE fetchType)
        {
            // Check argument.
            if (fetchType != FETCHERSTATE.FETCHING_FAQCONTENT &&
                fetchType != FETCHERSTATE.FETCHING_FAQLIST &&
                fetchType != FETCHERSTATE.FETCHING_SEARCHMETA)
            {
                throw new ArgumentException("FETCHERSTATE." + fetchType + " isn't a fetching type.");
            }

            // Runs on the thread pool so the caller is not blocked during the wait of up to 5 s.
            Task.Factory.StartNew(() =>
                {
                    this.FetchMonitorTask(fetchType);
                });
        }

        /// <summary>
        /// The loop ends early when the state leaves fetchType for any reason: SUCCESS, FAIL,
        /// ABORT, IDLE or a fetch of another type.
        /// </summary>
        private void FetchMonitorTask(FETCHERSTATE fetchType)
        {
            // Limit fetch life maximum; the fetch thread ends once the download has started, so the
            // state tells whether the fetch is still running.
            for (int remainTime = MaxFetchTimeMilliseconds; 
                     remainTime > 0 && this.FetcherState == fetchType;
                     remainTime -= FetchCheckTimeStepMilliseconds)
            {
                Thread.Sleep(FetchCheckTimeStepMilliseconds); // try again always in this interval.
            }

            if (this.FetcherState == fetchType) // Check if fetch reached timelimit and is still running.
            {
                // Aborted before the state changes, so a fetch started by a FAIL handler is not
                // aborted in its place. The download that timed out is cancelled and reports back
                // no more, so a later fetch of the same type does not take its answer.
                this.Error = new TimeoutException("Application timed out."); // Fetch took too long
                this.FetchAbort();
                WebClient timedOut = this.Client;
                // All three are removed because any fetch type can time out; removing a handler
                // that is not attached does nothing.
                timedOut.DownloadDataCompleted -= this.FetchFaqListCallback;
                timedOut.DownloadDataCompleted -= this.FetchFaqContentCallback;
                timedOut.DownloadDataCompleted -= this.FetchMetaCallback;
                // Cancelled after unhooking, so its completion reaches no handler.
                timedOut.CancelAsync();
                this.FetcherState = FETCHERSTATE.FAIL;
            }
        }
    }
}

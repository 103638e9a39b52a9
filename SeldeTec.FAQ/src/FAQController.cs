/*
 * Connects client code to the FaqFetcher singleton. The public fetch methods fill a SearchObject
 * and dispatch on its FetchType to the fetcher, and the fetcher's FEvent state changes come back
 * through FetchEventHandler. On a successful list or metadata fetch, the controller acknowledges
 * the fetcher, blocks until the fetcher reports IDLE, then raises the matching loaded event with
 * data read from the fetcher. Fetched article markup is written instead to a single HTML file,
 * which raises ContentSaved and counts the article. Failures reach callers through Errored, and
 * the fetcher is created, initialized and subscribed lazily on first use of Fetcher.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SeldeTec.Logics.Common;
using SeldeTec.FAQ.DataObjects;
using SeldeTec.Tracer;
using System.Xml.Linq;

namespace SeldeTec.FAQ
{
    /// <summary>
    /// Business layert; handles business data between fetcher and client software
    /// </summary>
    public class FaqController
    {
        #region private members

        /// <summary>
        /// One fixed file path per controller, shared by the constructor, ClearContentFile and the
        /// XDocument save, so every content write overwrites the same file.
        /// </summary>
        private readonly string contentPath = Path.Combine(
            FileSystemInfo.AppDataPath(FileSystemInfo.SpecialFolder.Documents, true),
            "FAQContent.html");

        /// <summary>
        /// Stays null until the Fetcher getter first runs; all other code reaches the fetcher
        /// through that getter.
        /// </summary>
        private FaqFetcher fetcher;

        /// <summary>
        /// Increased only after fetched article content has been written to disk successfully, and
        /// reset only by ClearAccessedArticlesCount.
        /// </summary>
        private long accessedArticlesCount;

        #endregion private members

        /// <summary>
        /// Constructor for class controller; checks for content file existence; writes to disk if missing
        /// </summary>
        public FaqController()
        {
            // Makes ContentFile point at an existing file before any fetch; an existing file is
            // left as it is.
            CreateMissingFile(contentPath, Resources.Resources.FAQContentEmpty);
        }

        /// <summary>
        /// Event trigger when products are loaded
        /// </summary>
        public event EventHandler ProductsLoadedEvent;

        /// <summary>
        /// Event trigger when categories are loaded
        /// </summary>
        public event EventHandler<CategoriesEventArgs> CategoriesLoadedEvent;

        /// <summary>
        /// Event trigger when faq items are loaded
        /// </summary>
        public event EventHandler<FaqItemsEventArgs> FaqItemsLoadedEvent;

        /// <summary>
        /// Event trigger when faq content is saved
        /// </summary>
        public event EventHandler ContentSaved;

        /// <summary>
        /// Event trigger when error occurs
        /// </summary>
        public event EventHandler<Exception> Errored;

        /// <summary>
        /// FAQ content file location
        /// </summary>
        public string ContentFile
        {
            get
            {
                return contentPath;
            }
        }

        /// <summary>
        /// Fetcher class accessor
        /// </summary>
        public FaqFetcher Fetcher
        {
            get
            {
                // The first access takes the singleton, initializes it and hooks FEvent; later
                // accesses return the cached reference, so this controller subscribes only once.
                if (fetcher == null)
                {
                    fetcher = FaqFetcher.Instance;
                    fetcher.Initialize();
                    Subscribe(fetcher);
                }
                return fetcher;
            }
        }

        /// <summary>
        /// Accessor for accessed articles count backed -property
        /// </summary>
        public long GetAccessedArticlesCount
        {
            get { return accessedArticlesCount; }
        }

        /// <summary>
        /// Writes only when the file is absent, because File.CreateText would otherwise truncate an
        /// existing file.
        /// </summary>
        private static void CreateMissingFile(string file, string content)
        {
            if (!File.Exists(file))
            {
                using (StreamWriter sw = File.CreateText(file)) { sw.Write(content); }
            }
        }

        /// <summary>
        /// SearchMeta fetch
        /// </summary>
        /// <param name="field">Search meta field</param>
        /// <param name="search">Search object</param>
        public void FetchMeta(SEARCHFIELD field, SearchObject search)
        {
            // Calls the fetcher directly instead of going through Fetch, so only SelectedProduct
            // of the search is used and its FetchType and MetaField are not touched; a null search
            // throws NullReferenceException here.
            Fetcher.FetchMeta(field, search.SelectedProduct);
        }

        /// <summary>
        /// Content fetch
        /// </summary>
        /// <param name="faqObject">FaqObject for content url</param>
        /// <param name="search">Search object</param>
        public void FetchFaqContent(FAQObject faqObject, CultureInfo selectedLanguage, SearchObject search = null)
        {
            // If the caller passes a search, its MetaField, FetchType and FaqContentObject are
            // overwritten, and selectedLanguage is then not applied.
            Fetch(FETCHERSTATE.FETCHING_FAQCONTENT, SEARCHFIELD.NONE, selectedLanguage, faqObject, search);
        }

        /// <summary>
        /// Listing fetch
        /// </summary>
        /// <param name="search">Search object</param>
        public void FetchFaqList(CultureInfo selectedLanguage, SearchObject search = null)
        {
            // Passing null as the content object clears any FaqContentObject left on a reused
            // search.
            Fetch(FETCHERSTATE.FETCHING_FAQLIST, SEARCHFIELD.NONE, selectedLanguage, null, search);
        }

        /// <summary>
        /// Event listener for FEvent EventArgs.
        /// Handles responces from state changes.
        /// </summary>
        public void FetchEventHandler(FaqFetcher sender, EventArgs fe)
        {
            // The exact type comparison means other EventArgs, and any subclass of
            // FetchStateEvent, are ignored.
            if (fe.GetType() == typeof(FetchStateEvent))
            {
                OnFetchingStateChange((FetchStateEvent)fe);
            }
        }

        /// <summary>
        /// Clears articles count
        /// </summary>
        public void ClearAccessedArticlesCount()
        {
            accessedArticlesCount = 0;
        }

        /// <summary>
        /// Clear FAQContent.html to empty
        /// </summary>
        /// <returns>Completion status</returns>
        public bool ClearContentFile()
        {
            // This outer try also catches exceptions thrown by ContentSaved handlers, which are
            // logged and reported as false even though the file was already written.
            try
            {
                // ContentSaved is raised only after a successful write. A failed write is logged
                // inside SaveContentToFile and returns false.
                if (!SaveContentToFile(contentPath, Resources.Resources.FAQContentEmpty))
                {
                    return false;
                }

                if (ContentSaved != null)
                {
                    ContentSaved(this, new EventArgs());
                }
                return true;
            }
            catch (Exception ex)
            {
                Tracer<FaqController>.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// File.WriteAllText creates or overwrites the file, and any failure is logged and turned
        /// into false instead of being thrown.
        /// </summary>
        private static bool SaveContentToFile(string contentPath, string data)
        {
            try
            {
                File.WriteAllText(contentPath, data);
                return true;
            }
            catch (Exception ex)
            {
                Tracer<FaqController>.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// An article content request with no FaqContentObject does nothing and raises no event.
        /// The default branch cannot be reached through the shown SearchObject setter, which
        /// accepts only these three values.
        /// </summary>
        private void FetchNow(SearchObject search)
        {
            switch (search.FetchType)
            {
                case FETCHERSTATE.FETCHING_SEARCHMETA:

                    Fetcher.FetchMeta(search.MetaField, search.SelectedProduct);
                    break;

                case FETCHERSTATE.FETCHING_FAQLIST:

                    Fetcher.FetchFaqList(search.SelectedProduct, search.SelectedCategory, search.SelectedTextQuery);
                    break;

                case FETCHERSTATE.FETCHING_FAQCONTENT:

                    if (search.FaqContentObject != null)
                    {
                        Fetcher.FetchFaqContent(search.FaqContentObject);
                    }
                    break;
                default:
                    throw new InvalidOperationException(
                        search.FetchType + " is not a implemented fetch type");
            }
        }

        private void Subscribe(FaqFetcher faqFetcher)
        {
            // This runs only from the Fetcher getter's first-access branch, so the handler is not
            // added twice by this controller.
            faqFetcher.FEvent += FetchEventHandler;
        }

        /// <summary>
        /// All fields are set before FetchNow, because the dispatch reads FetchType, MetaField and
        /// FaqContentObject from the object. Assigning FetchType goes through SearchObject's
        /// validating setter.
        /// </summary>
        private void Fetch(FETCHERSTATE fetchType, SEARCHFIELD field, CultureInfo selectedLanguage, FAQObject faqObject = null, SearchObject search = null)
        {
            SearchObject searchObject;

            if (search != null)
            { // use passed SearchObject
                searchObject = search;
            }
            else
            { // create empty SearchObject;
                // A fresh object has empty product, category and text query, so the fetcher
                // receives empty strings for these.
                searchObject = new SearchObject(selectedLanguage);
            }
            searchObject.MetaField = field;
            searchObject.FetchType = fetchType;
            searchObject.FaqContentObject = faqObject;
            FetchNow(searchObject);
        }

        /// <summary>
        /// Each event is processed at most once through the Handled flag. An exception from an
        /// unimplemented branch leaves Handled false.
        /// </summary>
        private void OnFetchingStateChange(FetchStateEvent fe)
        { // assuming previous state fetching
            if (!fe.Handled)
            {
                switch (fe.State)
                {
                    case FETCHERSTATE.SUCCESS:

                        switch (fe.PreviousState)
                        {
                            case FETCHERSTATE.FETCHING_SEARCHMETA:

                                switch (fe.FetchedField)
                                {
                                    case SEARCHFIELD.NONE:
                                    //intentionally skip no-operational state
                                    case SEARCHFIELD.TEXTQUERY:
                                        // NONE and TEXTQUERY acknowledge and wait like the other
                                        // fields but raise no event.
                                        Fetcher.FetchFinishAcknowledged();

                                        // Join(10) on the current thread acts as a 10 ms sleep, so
                                        // the thread delivering the event loops until the fetcher
                                        // reports IDLE before its results are read.
                                        while (Fetcher.FetcherState != FETCHERSTATE.IDLE)
                                        {
                                            System.Threading.Thread.CurrentThread.Join(10);
                                        }
                                        break;

                                    case SEARCHFIELD.PRODUCT:
                                        Fetcher.FetchFinishAcknowledged();
                                        while (Fetcher.FetcherState != FETCHERSTATE.IDLE)
                                        {
                                            System.Threading.Thread.CurrentThread.Join(10);
                                        }
                                        // Raised only after the fetcher is IDLE; subscribers read
                                        // the products from the fetcher themselves.
                                        if (ProductsLoadedEvent != null) { ProductsLoadedEvent(this, new EventArgs()); }
                                        break;

                                    case SEARCHFIELD.CATEGORY:
                                        Fetcher.FetchFinishAcknowledged();
                                        while (Fetcher.FetcherState != FETCHERSTATE.IDLE)
                                        {
                                            System.Threading.Thread.CurrentThread.Join(10);
                                        }
                                        // ToList copies the category keys, so subscribers get
                                        // their own list rather than a live view of the fetcher's
                                        // dictionary.
                                        if (CategoriesLoadedEvent != null) { CategoriesLoadedEvent(this, new CategoriesEventArgs(Fetcher.Categories.Keys.ToList())); }
                                        break;

                                    default:
                                        throw new InvalidOperationException("Unimplemented meta fetching success");
                                }
                                break;

                            case FETCHERSTATE.FETCHING_FAQLIST:

                                Fetcher.FetchFinishAcknowledged();

                                while (Fetcher.FetcherState != FETCHERSTATE.IDLE)
                                {
                                    System.Threading.Thread.CurrentThread.Join(10);
                                }

                                // The fetcher's result list is handed to FaqItemsEventArgs as it
                                // is.
                                if (FaqItemsLoadedEvent != null) { FaqItemsLoadedEvent(this, new FaqItemsEventArgs(Fetcher.ResultFAQList)); }
                                break;

                            case FETCHERSTATE.FETCHING_FAQCONTENT:

                                XDocument xhtml;

                                // When no content arrived, nothing is saved and the count stays
                                // the same.
                                if (!Fetcher.SelectedFaqObject.FaqContentHtlmFetched) { break; }
                                // html content fetch:
                                xhtml = Fetcher.SelectedFaqObject.FaqContentXHTLM;
                                // Uses the XDocument overload, which adds the doctype and raises
                                // ContentSaved on success.
                                if (!SaveContentToFile(xhtml))
                                {
                                    RaiseErrored(new IOException("Cannot save content file. "));
                                    break;
                                }

                                // Counts only articles whose content reached the file.
                                accessedArticlesCount++;
                                break;
                        }
                        break;

                    case FETCHERSTATE.FAIL:
                        // The fetcher is acknowledged first, and then its Error is passed to
                        // Errored subscribers.
                        Fetcher.FetchFinishAcknowledged();
                        RaiseErrored(Fetcher.Error);
                        break;

                    case FETCHERSTATE.ABORT:
                        // An aborted fetch raises no event and is not acknowledged here.
                        break; // do nothing

                    default:
                        Tracer<FaqController>.WriteWarning(
                            "Unknown state: {0}",
                            fe.State);
                        break;
                }

                // The event is marked handled after any branch that did not throw.
                fe.Handled = true;
            }
            else
            {
                fe.Handled = true;
            }
        }

        private void RaiseErrored(Exception error)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list, even if handlers detach in between.
            EventHandler<Exception> handler = Errored;
            if (handler != null) { handler(this, error); }
        }

        private bool SaveContentToFile(XDocument xhtml)
        {
            try
            {
                // The concatenation calls the document's ToString, which omits any XML
                // declaration. An html root therefore becomes "<!DOCTYPE html>\n<html>…", which is
                // valid HTML5.
                string data = "<!DOCTYPE html>\n" + xhtml;
                bool saved = SaveContentToFile(contentPath, data);
                // ContentSaved is raised only when the write succeeded.
                if (saved && ContentSaved != null)
                {
                    ContentSaved(this, new EventArgs());
                }
                // An exception thrown by a ContentSaved handler goes to the catch below, so false
                // can be returned even though the file was written.
                return saved;
            }
            catch (Exception ex)
            {
                Tracer<FaqController>.WriteError(ex);
                return false;
            }
        }
    }
}

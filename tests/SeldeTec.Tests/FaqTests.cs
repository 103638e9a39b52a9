namespace SeldeTec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Threading;

    using CommonLocalization;
    using SeldeTec.FAQ;
    using SeldeTec.FAQ.DataObjects;
    using SeldeTec.Stubs.WebServices;

    using Xunit;

    [Collection("Shared")]
    public class FaqTests
    {
        private const string Data = @"<data>
            <product id='p950' name='Lumia 950' type='phone' platform='w10' />
            <product id='p640' name='Lumia 640' type='phone' platform='w10' />
            <category product='p950' name='Battery' description='Battery and charging' features=''>battery</category>
            <category product='p950' name='Camera' description='Taking pictures' features=''>camera</category>
            <category product='p640' name='Calls' description='Calls' features=''>calls</category>
            <article id='a1' product='p950' category='battery' locale='en_US' title='Charging your phone' modifydate='2016-02-03' releasedate='2016-01-02' whatsnew='true'>
              <html xmlns='http://www.w3.org/1999/xhtml'><body><p>Use the wireless charger.</p></body></html>
            </article>
            <article id='a2' product='p950' category='battery' locale='en_US' title='Saving battery' modifydate='2016-02-03' releasedate='2016-01-02'>broken <p>article</article>
            <article id='a3' product='p950' category='camera' locale='en_US' title='Charging the flash' modifydate='2016-02-03' releasedate='2016-01-02' />
            <article id='a4' product='p640' category='calls' locale='en_US' title='Charging while calling' modifydate='2016-02-03' releasedate='2016-01-02' />
          </data>";

        private static readonly FaqController Controller = new FaqController();

        private readonly string dataFile = Path.GetTempFileName();

        public FaqTests()
        {
            File.WriteAllText(this.dataFile, Data.Replace("broken <p>", "<![CDATA[<p>broken]]>"));
            LocalizationManager.Instance().CurrentLanguage = new CultureInfo("en-US");
        }

        /// <summary>Runs the action and waits for the event it hooks up to be raised.</summary>
        private static T Await<T>(Action<Action<T>> subscribe, Action run)
        {
            T result = default(T);
            var raised = new ManualResetEventSlim();
            subscribe(value => { result = value; raised.Set(); });
            run();
            Assert.True(raised.Wait(10000), "no event");
            SpinWait.SpinUntil(() => Controller.Fetcher.FetcherState == FETCHERSTATE.IDLE, 5000);
            return result;
        }

        private static List<string> Categories(string product)
        {
            EventHandler<CategoriesEventArgs> handler = null;
            try
            {
                return Await<CategoriesEventArgs>(
                    done => Controller.CategoriesLoadedEvent += handler = (s, e) => done(e),
                    () => Controller.FetchMeta(SEARCHFIELD.CATEGORY, new SearchObject { SelectedProduct = product })).Categories;
            }
            finally
            {
                Controller.CategoriesLoadedEvent -= handler;
            }
        }

        private static List<FAQObject> List(string product, string category, string text)
        {
            EventHandler<FaqItemsEventArgs> handler = null;
            try
            {
                return Await<FaqItemsEventArgs>(
                    done => Controller.FaqItemsLoadedEvent += handler = (s, e) => done(e),
                    () => Controller.FetchFaqList(new CultureInfo("en-US"), new SearchObject { SelectedProduct = product, SelectedCategory = category, SelectedTextQuery = text })).Items.ToList();
            }
            finally
            {
                Controller.FaqItemsLoadedEvent -= handler;
            }
        }

        private static Exception Error(Action run)
        {
            EventHandler<Exception> handler = null;
            try
            {
                return Await<Exception>(done => Controller.Errored += handler = (s, e) => done(e), run);
            }
            finally
            {
                Controller.Errored -= handler;
            }
        }

        /// <summary>Takes the content server's port; answers one request with the body, or none when it is null.</summary>
        private static HttpListener Server(string body)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + WebServiceFixture.Port + "/");
            listener.Start();
            if (body != null)
            {
                listener.BeginGetContext(
                    result =>
                    {
                        var response = listener.EndGetContext(result).Response;
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                        response.Close();
                    },
                    null);
            }

            return listener;
        }

        private static void LoadProducts()
        {
            EventHandler handler = null;
            Await<EventArgs>(
                done => Controller.ProductsLoadedEvent += handler = (s, e) => done(e),
                () => Controller.FetchMeta(SEARCHFIELD.PRODUCT, new SearchObject()));
            Controller.ProductsLoadedEvent -= handler;
        }

        [Fact]
        public void ProductsCategoriesAndFaqListsComeFromTheServer()
        {
            using (new WebServiceStandIn(WebServiceFixture.Port, this.dataFile))
            {
                LoadProducts();
                Assert.Equal(new[] { "Calls" }, Categories("Lumia 640"));
                Assert.Equal(new[] { "Battery", "Camera" }, Categories("Nokia Lumia 950"));

                var items = List("Lumia 950", "Battery", null);
                Assert.Equal(new[] { "Charging your phone", "Saving battery" }, items.Select(i => i.Title));
                Assert.Equal("en_US/article/a1", items[0].ApiPath);
                Assert.Equal(new DateTime(2016, 1, 2).ToShortDateString(), items[0].PublishingDateString);
                Assert.Equal(new[] { "Charging your phone", "Charging the flash" }, List("Lumia 950", null, "charging").Select(i => i.Title));
                Assert.Equal(new[] { "Charging your phone" }, List("Lumia 950", LocalizationManager.GetTranslation("WhatsNewCategory"), null).Select(i => i.Title));
                Assert.IsType<SeldeTec.Logics.Common.Exceptions.DeviceNotSelectedException>(Error(
                    () => Controller.FetchFaqList(new CultureInfo("en-US"), new SearchObject { SelectedCategory = LocalizationManager.GetTranslation("WhatsNewCategory") })));
            }
        }

        [Fact]
        public void ArticlesAreSavedAndErrorsReported()
        {
            using (new WebServiceStandIn(WebServiceFixture.Port, this.dataFile))
            {
                LoadProducts();
                Categories("Lumia 950");
                var items = List("Lumia 950", "Battery", null);
                long count = Controller.GetAccessedArticlesCount;
                EventHandler handler = null;
                Await<EventArgs>(done => Controller.ContentSaved += handler = (s, e) => done(e), () => Controller.FetchFaqContent(items[0], new CultureInfo("en-US")));
                Controller.ContentSaved -= handler;
                SpinWait.SpinUntil(() => Controller.GetAccessedArticlesCount == count + 1, 5000);
                Assert.Equal(count + 1, Controller.GetAccessedArticlesCount);
                string saved = File.ReadAllText(Controller.ContentFile);
                Assert.StartsWith("<!DOCTYPE html>", saved);
                Assert.Contains("Use the wireless charger.", saved);

                Assert.IsAssignableFrom<System.Xml.XmlException>(Error(() => Controller.FetchFaqContent(items[1], new CultureInfo("en-US"))));
                Assert.Equal(FETCHERSTATE.IDLE, Controller.Fetcher.FetcherState);
            }

            using (Server("<results/>"))
            {
                Assert.IsType<NullReferenceException>(Error(() => Controller.FetchFaqList(new CultureInfo("en-US"))));
            }

            using (Server(null))
            {
                Assert.IsType<TimeoutException>(Error(() => Controller.FetchMeta(SEARCHFIELD.PRODUCT, new SearchObject())));
            }

            Assert.IsType<System.Net.WebException>(Error(() => Controller.FetchMeta(SEARCHFIELD.PRODUCT, new SearchObject())));
            Assert.Equal(FETCHERSTATE.IDLE, Controller.Fetcher.FetcherState);
            Assert.True(Controller.ClearContentFile());
            Assert.StartsWith("The requested guidance information has no content.", File.ReadAllText(Controller.ContentFile));
        }

        [Fact]
        public void SecureStorageUtilKeepsItsRules()
        {
            byte[] key = new byte[16];
            new Random(7).NextBytes(key);
            byte[] secret = { 1, 2, 3, 250, 0, 9 };
            Assert.Equal(secret, SecureStorageUtil.Decrypt(SecureStorageUtil.Encrypt(secret, key), key));

            string keyText = Convert.ToBase64String(key);
            string expected = Convert.ToBase64String(new HMACSHA256(key).ComputeHash(System.Text.Encoding.UTF8.GetBytes("sign me")));
            Assert.Equal(expected, SecureStorageUtil.CreateSignature("sign me", keyText));

            SecureStorageUtil.UseDefaultPublicKey = true;
            SecureStorageUtil.UseDefaultPublicKey = false;
            Assert.True(SecureStorageUtil.UseDefaultPublicKey);
            Assert.Null(SecureStorageUtil.GetSignatureTo("sign me"));
        }
    }
}

// STAND-IN for the web services the program calls and that can't be had here: the warranty
// service, the supply-chain server (sign-in and VID) and the FAQ content server. A small HTTP
// server on 127.0.0.1 that computes each answer from the request and its data file (an XML file,
// read again for every request; see README.md for its elements).
//   mono WebServices.exe PORT DATAFILE
namespace SeldeTec.Stubs.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml.Linq;

    public class WebServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        private readonly string dataFile;

        public WebServiceStandIn(int port, string dataFile)
        {
            this.dataFile = dataFile;
            this.Address = string.Format("http://127.0.0.1:{0}", port);
            this.listener.Prefixes.Add(this.Address + "/");
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public string Address { get; private set; }

        public static void Main(string[] args)
        {
            using (var server = new WebServiceStandIn(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("Serving {0} on {1}; press Enter to stop.", args[1], server.Address);
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                int status = 200;
                string body;
                try
                {
                    body = this.Answer(context.Request, XDocument.Load(this.dataFile).Root, ref status);
                }
                catch (Exception exception)
                {
                    status = 500;
                    body = exception.Message;
                }

                byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request, XElement data, ref int status)
        {
            string path = request.Url.AbsolutePath;
            var query = request.QueryString;
            if (path.StartsWith("/api/wal/care/warranty", StringComparison.Ordinal))
            {
                var device = data.Elements("warranty").FirstOrDefault(w => (string)w.Attribute("imei") == query["deviceId"]);
                return device == null
                    ? "{\"error\":\"Unknown device\"}"
                    : string.Format("{{\"deviceId\":\"{0}\",\"warrantyStatus\":\"{1}\"}}", query["deviceId"], (string)device.Attribute("status"));
            }

            if (path == "/signin" || path == "/vid")
            {
                if (!SignedIn(request, data))
                {
                    status = 401;
                    return "Unauthorized";
                }

                if (path == "/signin")
                {
                    return "OK";
                }

                var vid = data.Elements("vid").FirstOrDefault(v => (string)v.Attribute("imei") == query["imei"]);
                if (vid == null)
                {
                    status = 404;
                    return "Unknown IMEI";
                }

                return new XElement("vid", vid.Attribute("number"), vid.Attribute("activationDate")).ToString();
            }

            const string Faq = "/ncssrest/service/";
            if (path.StartsWith(Faq, StringComparison.Ordinal) && request.Headers["Apikey"] != null)
            {
                string answer = AnswerFaq(path.Substring(Faq.Length).Split('/'), query, data);
                if (answer != null)
                {
                    return answer;
                }
            }

            status = 404;
            return "Not found";
        }

        /// <summary>
        /// The FAQ content server: util/products, content/{locale}/userguidance/{product}/metadata/category,
        /// content/{locale}/FAQS?..., content/{locale}/whatsnew/{product}?... and each article's
        /// apipath, content/{locale}/article/{id}. Null when nothing is there.
        /// </summary>
        private static string AnswerFaq(string[] parts, System.Collections.Specialized.NameValueCollection query, XElement data)
        {
            if (parts.Length == 2 && parts[0] == "util" && parts[1] == "products")
            {
                return new XElement("results", data.Elements("product").Select(p => new XElement(
                    "product", new[] { "id", "name", "type", "platform" }.Select(a => new XElement(a, (string)p.Attribute(a)))))).ToString();
            }

            if (parts.Length < 3 || parts[0] != "content")
            {
                return null;
            }

            string locale = parts[1];
            var articles = data.Elements("article").Where(a => (string)a.Attribute("locale") == locale);
            switch (parts[2])
            {
                case "userguidance":
                    return new XElement("results", new XElement("valuelist", data.Elements("category")
                        .Where(c => parts.Length > 3 && (string)c.Attribute("product") == parts[3])
                        .Select(c => new XElement("value", c.Attribute("name"), c.Attribute("description"), c.Attribute("features"), c.Value)))).ToString();
                case "FAQS":
                    string text = query["textquery"];
                    return Items(articles.Where(a =>
                        (string.IsNullOrEmpty(query["category"]) || (string)a.Attribute("category") == query["category"])
                        && (string.IsNullOrEmpty(query["product_id"]) || (string)a.Attribute("product") == query["product_id"])
                        && (string.IsNullOrEmpty(text) || ((string)a.Attribute("title") + " " + a.Value).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)));
                case "whatsnew":
                    return Items(articles.Where(a => (bool?)a.Attribute("whatsnew") == true && parts.Length > 3 && (string)a.Attribute("product") == parts[3]));
                case "article":
                    var article = articles.FirstOrDefault(a => parts.Length > 3 && (string)a.Attribute("id") == parts[3]);
                    return article == null ? null : (article.HasElements ? article.Elements().First().ToString() : article.Value);
                default:
                    return null;
            }
        }

        private static string Items(IEnumerable<XElement> articles)
        {
            return new XElement("results", new XElement("items", articles.Select(a => new XElement(
                "item",
                new XElement("id", (string)a.Attribute("id")),
                new XElement("type", "faq"),
                new XElement("source", "standin"),
                new XElement("locale", (string)a.Attribute("locale")),
                new XElement("title", (string)a.Attribute("title")),
                new XElement("modifydate", (string)a.Attribute("modifydate")),
                new XElement("releasedate", (string)a.Attribute("releasedate")),
                new XElement("apipath", a.Attribute("locale").Value + "/article/" + a.Attribute("id").Value),
                new XElement("xdbtime", (string)a.Attribute("modifydate")))))).ToString();
        }

        private static bool SignedIn(HttpListenerRequest request, XElement data)
        {
            string header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("Basic ", StringComparison.Ordinal))
            {
                return false;
            }

            string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
            return data.Elements("user").Any(u => (string)u.Attribute("name") == pair[0] && (string)u.Attribute("password") == pair[1]);
        }
    }
}

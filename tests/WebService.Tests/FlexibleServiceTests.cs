/*
 * Tests FlexibleService by calling its methods directly, without the HTTP handler. Post gets the
 * raw body as RequestStream and a wrapped HttpRequest that carries only the content type, so the
 * service itself decides how to read the body. Get gets a profile, a file name and a format. Each
 * test stores a profile and its response files through TestSite, then checks the status, status
 * description, content type and body of the returned HttpResult.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using ServiceStack;
using StubCore.Entities;
using WebService.ServiceInterface;
using WebService.ServiceModel;
using Xunit;

namespace WebService.Tests
{
    /// <summary>
    /// Jobs 2 to 4: POST /flexquery, its redirect, and GET /flexquery.
    /// </summary>
    public class FlexibleServiceTests
    {
        /// <summary>
        /// The status description that every successful answer carries.
        /// </summary>
        private const string Greeting = "The STUB is sending you greetings!";

        /// <summary>
        /// Request is set because the service reads the content type from it. The body goes in only
        /// as a stream. method is left null for a normal answer and is "redirect" for the redirect
        /// case.
        /// </summary>
        private static HttpResult Post(string profile, string contentType, string body, string method = null)
        {
            var service = new FlexibleService
            {
                Request = new HttpRequestWrapper(new HttpRequest("", "http://localhost/flexquery", "") { ContentType = contentType })
            };
            return (HttpResult)service.Post(new FlexibleQueryRequest
            {
                Profile = profile,
                Method = method,
                RequestStream = new MemoryStream(Encoding.UTF8.GetBytes(body))
            });
        }

        private static HttpResult Get(string profile, string file, string format)
        {
            // Get is called with no Request, so this path does not read the content type.
            return (HttpResult)new FlexibleService().Get(new FlexibleQueryGetRequest { Profile = profile, FileResponse = file, Format = format });
        }

        /// <summary>
        /// Checks for an XML answer. The stored order files hold id 7, except in the manuscript
        /// case, where only manuscript.xml does; there this check proves which file was chosen.
        /// </summary>
        private static void AssertOrder(HttpResult result)
        {
            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal(Greeting, result.StatusDescription);
            Assert.Equal("application/xml; encoding='utf-8'", result.ContentType);
            Assert.Equal("7", ((XElement)result.Response).Element("id").Value);
        }

        [Fact]
        public void PostOfAnXmlBodyAnswersTheFileThatItsNodeNames()
        {
            using (var site = new TestSite())
            {
                site.Profile(new JsonProfile
                {
                    reference = "shop",
                    transportType = "xml",
                    xmlNodes = new List<string> { "o:File" },
                    nameSpaces = new List<TType> { new TType { id = "o", value = "urn:orders" } }
                }, ("order.xml", "<order><id>7</id></order>"));

                // The node "o:File" resolves because the profile maps prefix o to the namespace
                // the body declares. The node's text names the response file, order.xml.
                AssertOrder(Post("shop", "text/xml; charset=utf-8", "<o:OrderRq xmlns:o=\"urn:orders\"><o:File>order.xml</o:File></o:OrderRq>"));
            }
        }

        [Fact]
        public void PostOfAnXmlBodyUsesTheDefaultNamespacesWhenTheProfileHasNone()
        {
            using (var site = new TestSite())
            {
                // The profile has no namespaces, yet "soapenv:Body/v0:File" must still resolve.
                // The test therefore relies on the service's default prefixes binding soapenv and
                // v0 to the URIs that this body declares.
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", xmlNodes = new List<string> { "soapenv:Body/v0:File" } },
                    ("order.xml", "<order><id>7</id></order>"));

                AssertOrder(Post("shop", "application/xml", "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                    "xmlns:v0=\"http://schemas.example/v0.1/\"><soapenv:Body><v0:File>order.xml</v0:File></soapenv:Body></soapenv:Envelope>"));
            }
        }

        [Fact]
        public void PostOfAJsonBodyFollowsTokenPathsAndAnswersJson()
        {
            using (var site = new TestSite())
            {
                // For a json profile, an xmlNodes entry is a dotted token path: "order.file" picks
                // "order.json" out of {"order":{"file":"order.json"}}.
                site.Profile(new JsonProfile { reference = "shop", transportType = "json", xmlNodes = new List<string> { "order.file" } },
                    ("order.json", "{\"id\":7}"));

                var result = Post("shop", "application/json", "{\"order\":{\"file\":\"order.json\"}}");

                Assert.Equal(Greeting, result.StatusDescription);
                Assert.Equal("application/json; encoding='utf-8'", result.ContentType);
                // The JSON answer is returned as a string, so it is parsed here before id is read.
                Assert.Equal(7, (int)JObject.Parse((string)result.Response)["id"]);
            }
        }

        [Fact]
        public void PostOfAFormBodyReadsItsFields()
        {
            using (var site = new TestSite())
            {
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", xmlNodes = new List<string> { "file" } },
                    ("order.xml", "<order><id>7</id></order>"));

                // For a form body the node names a field: "file" gives order.xml, and the other
                // field is ignored.
                AssertOrder(Post("shop", "application/x-www-form-urlencoded", "user=ann&file=order.xml"));
            }
        }

        [Fact]
        public void PostOfTheManuscriptRuleAnswersManuscriptXml()
        {
            using (var site = new TestSite())
            {
                // Two stored files: manuscript.xml with id 7 and order.xml with id 1.
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", xmlNodes = new List<string> { "File" } },
                    ("manuscript.xml", "<order><id>7</id></order>"), ("order.xml", "<order><id>1</id></order>"));

                // The root element Session.setDocumentRq with document="_abs" makes the service
                // answer manuscript.xml, not the order.xml named in File; AssertOrder's id 7
                // proves it.
                AssertOrder(Post("shop", "application/xml", "<Session.setDocumentRq document=\"_abs\"><File>order.xml</File></Session.setDocumentRq>"));
            }
        }

        [Fact]
        public void PostThatNamesNoStoredFileAnswersConflict()
        {
            using (var site = new TestSite())
            {
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", xmlNodes = new List<string> { "File" } },
                    ("order.xml", "<order />"));

                // invoice.xml is not among the stored files, so the answer is an HttpError with
                // status 409 and the message as its body.
                var result = Post("shop", "application/xml", "<OrderRq><File>invoice.xml</File></OrderRq>");

                Assert.IsType<HttpError>(result);
                Assert.Equal(HttpStatusCode.Conflict, result.StatusCode);
                Assert.Equal("File with this name not exist", result.Response);
            }
        }

        [Fact]
        public void PostWaitsTheProfilesResponseDelay()
        {
            using (var site = new TestSite())
            {
                // responseDelay is 1, and the assert below needs at least 1000 ms, so the delay is
                // counted in seconds.
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", responseDelay = 1, xmlNodes = new List<string> { "File" } },
                    ("order.xml", "<order><id>7</id></order>"));
                var watch = Stopwatch.StartNew();

                AssertOrder(Post("shop", "application/xml", "<OrderRq><File>order.xml</File></OrderRq>"));
                Assert.True(watch.ElapsedMilliseconds >= 1000);
            }
        }

        [Fact]
        public void PostToRedirectAnswersFoundWithTheFilesUrl()
        {
            using (var site = new TestSite())
            {
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml", xmlNodes = new List<string> { "File" } },
                    ("go.txt", "http://example.com/next"));

                // With method "redirect", the content of go.txt becomes the target of the redirect
                // instead of being sent as the body.
                var result = Post("shop", "application/xml", "<OrderRq><File>go.txt</File></OrderRq>", "redirect");

                // The redirect answers 302 Found and puts the file's text in the Location header.
                Assert.Equal(HttpStatusCode.Found, result.StatusCode);
                Assert.Equal("http://example.com/next", result.Headers["Location"]);
            }
        }

        [Fact]
        public void GetAnswersTheStoredXmlOrJsonFileAndConflictForAMissingOne()
        {
            using (var site = new TestSite())
            {
                // Two profiles, one per transport type. Get passes the file name without its
                // extension: "order" with format "xml" finds order.xml.
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml" }, ("order.xml", "<order><id>7</id></order>"));
                site.Profile(new JsonProfile { reference = "api", transportType = "json" }, ("order.json", "{\"id\":7}"));

                AssertOrder(Get("shop", "order", "xml"));
                Assert.Equal(7, (int)JObject.Parse((string)Get("api", "order", "json").Response)["id"]);
                // A missing file gets the same 409 and message as in Post.
                var missing = Get("shop", "invoice", "xml");
                Assert.Equal(HttpStatusCode.Conflict, missing.StatusCode);
                Assert.Equal("File with this name not exist", missing.Response);
            }
        }
    }
}

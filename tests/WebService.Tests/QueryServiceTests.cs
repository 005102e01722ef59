/*
 * Tests QueryService.Post called directly with a profile and a file name. For an xml profile the
 * answer is the stored file as an XElement. For a json profile the same XML file comes back as a
 * JSON string. A missing profile or file name, or an unknown file, gives an OperationResponse with
 * a message.
 */
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using StubCore.Entities;
using WebService.ServiceInterface;
using WebService.ServiceModel;
using Xunit;

namespace WebService.Tests
{
    /// <summary>
    /// Job 1: POST /query.
    /// </summary>
    public class QueryServiceTests
    {
        private static object Post(string profile, string fileName)
        {
            return new QueryService().Post(new QueryRequest { Profile = profile, FileName = fileName });
        }

        [Fact]
        public void PostAnswersTheProfilesStoredXmlFile()
        {
            using (var site = new TestSite())
            {
                // A single xml profile whose stored response file is order.xml.
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml" }, ("order.xml", "<order><id>7</id></order>"));

                var answer = Post("shop", "order.xml");

                Assert.Equal("7", ((XElement)answer).Element("id").Value);
            }
        }

        [Fact]
        public void PostOfAJsonProfileAnswersTheXmlFileAsJson()
        {
            using (var site = new TestSite())
            {
                // The profile is json, but the stored file is still XML.
                site.Profile(new JsonProfile { reference = "shop", transportType = "json" }, ("order.xml", "<order><id>7</id></order>"));

                var answer = (string)Post("shop", "order.xml");

                // The root element becomes the top-level property, so id is read at "order.id".
                Assert.Equal("7", (string)JObject.Parse(answer).SelectToken("order.id"));
            }
        }

        [Fact]
        public void PostWithoutProfileOrFileNameOrWithAnUnknownNameAnswersAMessage()
        {
            using (var site = new TestSite())
            {
                site.Profile(new JsonProfile { reference = "shop", transportType = "xml" }, ("order.xml", "<order />"));

                // A null FileName or a null Profile gives the same message.
                Assert.Equal("Some data of request is missed", ((OperationResponse)Post("shop", null)).message);
                Assert.Equal("Some data of request is missed", ((OperationResponse)Post(null, "order.xml")).message);
                // An unknown file comes back as an OperationResponse that is not completed, with
                // its own message, rather than as an error status.
                var unknown = (OperationResponse)Post("shop", "invoice.xml");
                Assert.False(unknown.isCompleted);
                Assert.Equal("File with this name not exist", unknown.message);
            }
        }
    }
}

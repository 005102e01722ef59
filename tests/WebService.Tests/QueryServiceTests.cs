using System.Xml.Linq;
using WebService.ServiceInterface;
using WebService.ServiceModel;
using Xunit;

namespace WebService.Tests
{
    public class QueryServiceTests
    {
        [Fact]
        public void PostAnswersTheProfilesStoredXmlFile()
        {
            using (var site = new TestSite())
            {
                site.Write("json/profiles/shop.json", "{\"reference\":\"shop\",\"transportType\":\"xml\",\"profileFiles\":[\"order.xml\"]}");
                site.Write("profileFiles/shop/order.xml", "<order><id>7</id></order>");

                var answer = new QueryService().Post(new QueryRequest { Profile = "shop", FileName = "order.xml" });

                Assert.Equal("7", ((XElement)answer).Element("id").Value);
            }
        }
    }
}

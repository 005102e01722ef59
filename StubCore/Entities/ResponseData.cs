/*
 * Holds one stub response as an XML element or a JSON object, with redirect URL, content type and
 * status.
 */
using System.Net;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace StubCore.Entities
{
    public class ResponseData
    {
        public XElement _xmlResponse { get; set; }
        public JObject _jsonResponse { get; set; }
        public string _redirectUrl { get; set; }
        public string _contentType { get; set; }
        public HttpStatusCode _statusCode { get; set; }
    }
}

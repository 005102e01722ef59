/*
 * Declares ServiceStack request types for POST and GET on /flexquery, with path segments filling
 * Profile, Method, FileResponse and Format. Both implement IRequiresRequestStream, so the body is
 * not deserialized into properties; the framework supplies it unread as RequestStream.
 */
using ServiceStack;
using ServiceStack.Web;
using System.IO;

namespace WebService.ServiceModel
{
    [Route("/flexquery", "POST", Summary = "Any query for all types of request")]
    [Route("/flexquery/{Profile}", "POST", Summary = "Any query for all types of request with profile name")]
    [Route("/flexquery/{Profile}/{Method}", "POST", Summary = "Any query for all types of request with profile name")]
    public class FlexibleQueryRequest : IRequiresRequestStream
    {
        public string Profile { get; set; }
        public string Method { get; set; }
        public Stream RequestStream { get; set; }
    }

    [Route("/flexquery", "GET", Summary = "Any query for all types of request")]
    [Route("/flexquery/{Profile}", "GET", Summary = "Any query for all types of request with profile name")]
    [Route("/flexquery/{Profile}/{FileResponse}/{Format}", "GET", Summary = "Get request data")]
    public class FlexibleQueryGetRequest : IRequiresRequestStream
    {
        public string Profile { get; set; }
        public string FileResponse { get; set; }
        public string Format { get; set; }
        public Stream RequestStream { get; set; }
    }
}

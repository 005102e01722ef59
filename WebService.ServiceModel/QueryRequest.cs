/*
 * Request type for POST /query, optionally naming Profile in the path, typed through
 * IReturn<string> to return a string.
 */
using ServiceStack;

namespace WebService.ServiceModel
{
    [Route("/query", "POST", Summary = "Certain query for all types of request")]
    [Route("/query/{Profile}", "POST", Summary = "Certain query for all types of request with profile name")]
    public class QueryRequest : IReturn<string>
    {
        public string Profile { get; set; }
        /// <summary>
        /// No route segment binds FileName, so it comes from the body or query string.
        /// </summary>
        public string FileName { get; set; }
    }

    public class QueryResponse
    {
        public string _response { get; set; }
    }
}

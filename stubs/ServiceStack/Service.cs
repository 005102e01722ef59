// Stand-in for the ServiceStack web framework (not served by any registry): the service base class,
// results, route attribute and request interfaces that the project's services and request types use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace ServiceStack
{
    /// <summary>
    /// Base of the services; the HTTP handler sets Request before it calls Post or Get.
    /// </summary>
    public abstract class Service
    {
        public HttpRequestBase Request { get; set; }
    }

    public class HttpResult
    {
        public HttpResult()
        {
            StatusCode = HttpStatusCode.OK;
            Headers = new Dictionary<string, string>();
        }

        public HttpResult(object response, string contentType, HttpStatusCode statusCode) : this()
        {
            Response = response;
            ContentType = contentType;
            StatusCode = statusCode;
        }

        public object Response { get; set; }
        public string ContentType { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public Dictionary<string, string> Headers { get; private set; }
    }

    /// <summary>
    /// An error answer: the status code with the message as its body.
    /// </summary>
    public class HttpError : HttpResult
    {
        public HttpError(HttpStatusCode statusCode, string message) : base(message, "text/plain", statusCode)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path, string verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; private set; }
        public string Verbs { get; private set; }
        public string Summary { get; set; }
    }

    public interface IReturn<T>
    {
    }
}

namespace ServiceStack.Web
{
    /// <summary>
    /// A request type with this interface gets the unread request body instead of bound fields.
    /// </summary>
    public interface IRequiresRequestStream
    {
        Stream RequestStream { get; set; }
    }
}

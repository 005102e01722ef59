// Stand-in for the ServiceStack web framework (not served by any registry): the HTTP handler that
// binds a request to its request type, calls the service and writes what the service returns.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceStack.Web;

namespace ServiceStack
{
    public class HttpHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new ServiceHandler();
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }
    }

    internal class ServiceHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            var request = context.Request;
            foreach (var route in AppHostBase.Instance.Routes)
            {
                var pathValues = route.Match(request.HttpMethod, request.Path);
                if (pathValues == null)
                    continue;

                var dto = Activator.CreateInstance(route.Method.GetParameters()[0].ParameterType);
                Bind(dto, request.QueryString);
                if (dto is IRequiresRequestStream)
                    ((IRequiresRequestStream)dto).RequestStream = request.InputStream;
                else if (request.ContentType.StartsWith("application/json"))
                    Bind(dto, JObject.Parse(new StreamReader(request.InputStream).ReadToEnd()).Properties()
                        .ToDictionary(property => property.Name, property => property.Value.ToString()));
                else
                    Bind(dto, request.Form);
                Bind(dto, pathValues);

                var service = (Service)Activator.CreateInstance(route.Method.DeclaringType);
                service.Request = new HttpRequestWrapper(request);
                Write(context.Response, route.Method.Invoke(service, new[] { dto }));
                return;
            }
            Write(context.Response, new HttpError(HttpStatusCode.NotFound, "No route for " + request.HttpMethod + " " + request.Path));
        }

        private static void Bind(object dto, NameValueCollection values)
        {
            Bind(dto, values.AllKeys.Where(key => key != null).ToDictionary(key => key, key => values[key]));
        }

        private static void Bind(object dto, Dictionary<string, string> values)
        {
            foreach (var value in values)
            {
                var property = dto.GetType().GetProperty(value.Key,
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (property != null && property.CanWrite)
                    property.SetValue(dto, Convert.ChangeType(value.Value, property.PropertyType));
            }
        }

        /// <summary>
        /// HttpResult with its status, headers and content type; a string as it is, an XElement as
        /// XML, any other object as JSON.
        /// </summary>
        private static void Write(HttpResponse response, object answer)
        {
            var result = answer as HttpResult ?? new HttpResult(answer, null, HttpStatusCode.OK);
            response.StatusCode = (int)result.StatusCode;
            if (result.StatusDescription != null)
                response.StatusDescription = result.StatusDescription;
            foreach (var header in result.Headers)
                response.AddHeader(header.Key, header.Value);

            var body = result.Response;
            if (body == null)
                return;
            // This stub picks the body's format only from the body's type: a string as text, an
            // XElement as XML, and anything else as JSON. It never looks at the request's Accept
            // header, which ServiceStack uses to choose the serializer.
            if (body is string)
                Write(response, result.ContentType ?? "text/plain", (string)body);
            else if (body is XElement)
                Write(response, result.ContentType ?? "application/xml", body.ToString());
            else
                Write(response, result.ContentType ?? "application/json", JsonConvert.SerializeObject(body));
        }

        private static void Write(HttpResponse response, string contentType, string text)
        {
            response.ContentType = contentType;
            response.Write(text);
        }
    }
}

/*
 * Route handler that looks up a profile reference from the route and writes it back into the route
 * data. It answers with a permanent redirect to controller/action/reference, and falls back to
 * normal MVC handling when the lookup returns null.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace StubCore.Plugins.Routing
{
    public class ProfileRouting : MvcRouteHandler
    {
        protected override IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            var _routingOperations = new RoutingOperations();
            // The route must supply reference, controller and action values; a missing one makes
            // ToString throw. RoutingOperations returns "sampleprofile" for any input, so the
            // redirect branch runs.
            var id = _routingOperations.GetProfileReference(requestContext.RouteData.Values["reference"].ToString());

            if (id != null)
            {
                FillRequest(requestContext.RouteData.Values["controller"].ToString(), requestContext.RouteData.Values["action"].ToString(),
                    id, requestContext);

                // Location from the application's root, so it does not depend on the current path.
                return new RedirectHandler(VirtualPathUtility.ToAbsolute("~/" + requestContext.RouteData.Values["controller"].ToString() + "/" + requestContext.RouteData.Values["action"].ToString() + "/" + id));
            }
            else
            {
                return base.GetHttpHandler(requestContext);
            }
            
        }

        public class RedirectHandler : IHttpHandler
        {
            private string newUrl;
            public RedirectHandler(string newUrl)
            {
                this.newUrl = newUrl;
            }

            /// <summary>
            /// Reuse is possible because newUrl is set only in the constructor.
            /// </summary>
            public bool IsReusable { get { return true; } }

            public void ProcessRequest(HttpContext httpContext)
            {
                // Only the status and the Location header are set; no body is written.
                httpContext.Response.Status = "301 Moved Permanently";
                httpContext.Response.StatusCode = 301;
                httpContext.Response.AppendHeader("Location", newUrl);
            }
        }

        private static void FillRequest(string controller, string action, string id, RequestContext requestContext)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            // Controller and action get back the values they already held; only reference changes,
            // to the looked-up id.
            requestContext.RouteData.Values["controller"] = controller;
            requestContext.RouteData.Values["action"] = action;
            requestContext.RouteData.Values["reference"] = id;
        }
    }
}

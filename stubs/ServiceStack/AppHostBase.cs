// Stand-in for the ServiceStack web framework (not served by any registry): the app host, which finds
// the services in the assemblies handed to it and their request types' [Route] templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ServiceStack
{
    public abstract class AppHostBase
    {
        private readonly Assembly[] _assemblies;

        protected AppHostBase(string serviceName, params Assembly[] assembliesWithServices)
        {
            ServiceName = serviceName;
            _assemblies = assembliesWithServices;
        }

        public static AppHostBase Instance { get; private set; }

        public string ServiceName { get; private set; }

        internal List<ServiceRoute> Routes { get; private set; }

        /// <summary>
        /// Registers every Get or Post method of a Service under each route of its request type.
        /// </summary>
        public void Init()
        {
            Routes = (from assembly in _assemblies
                      from type in assembly.GetTypes()
                      where typeof(Service).IsAssignableFrom(type) && !type.IsAbstract
                      from method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                      where (method.Name == "Get" || method.Name == "Post") && method.GetParameters().Length == 1
                      from route in method.GetParameters()[0].ParameterType.GetCustomAttributes<RouteAttribute>()
                      where route.Verbs.Split(',').Any(verb => verb.Trim().Equals(method.Name, StringComparison.OrdinalIgnoreCase))
                      select new ServiceRoute(route.Path, method)).ToList();
            Instance = this;
        }
    }

    internal class ServiceRoute
    {
        private readonly string[] _segments;

        public ServiceRoute(string path, MethodInfo method)
        {
            _segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Method = method;
        }

        public MethodInfo Method { get; private set; }

        /// <summary>
        /// The {Name} values of the path, or null when the verb or the path does not fit.
        /// </summary>
        public Dictionary<string, string> Match(string verb, string path)
        {
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (!Method.Name.Equals(verb, StringComparison.OrdinalIgnoreCase) || parts.Length != _segments.Length)
                return null;

            var values = new Dictionary<string, string>();
            for (var i = 0; i < parts.Length; i++)
            {
                if (_segments[i].StartsWith("{") && _segments[i].EndsWith("}"))
                    values[_segments[i].Trim('{', '}')] = Uri.UnescapeDataString(parts[i]);
                else if (!_segments[i].Equals(parts[i], StringComparison.OrdinalIgnoreCase))
                    return null;
            }
            return values;
        }
    }
}

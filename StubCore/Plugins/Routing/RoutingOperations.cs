/*
 * Returns the fixed reference "sampleprofile" whatever id it is given.
 */
namespace StubCore.Plugins.Routing
{
    public class RoutingOperations
    {
        public string GetProfileReference(string id)
        {
            return "sampleprofile";
        }

    }
}

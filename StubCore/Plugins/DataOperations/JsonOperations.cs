/*
 * Converts between objects and JSON text using a new JavaScriptSerializer per call. FrontCollector
 * uses it to read and write whole lists.
 */
namespace StubCore.Plugins.DataOperations
{
    public class JsonOperations
    {
        public T GetDataObject<T>(string input)
        {
            return new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<T>(input);
        }

        public string GetJsonString<T>(T input)
        {
            return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(input);
        }
    }
}

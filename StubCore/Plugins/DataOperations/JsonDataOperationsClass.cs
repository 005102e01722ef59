using StubCore.Entities;
using System.Web.Script.Serialization;

namespace StubCore.Plugins.DataOperations
{
    /// <summary>
    /// Thin JSON wrappers over JavaScriptSerializer. Each call builds a fresh serializer with
    /// default settings, so its default maximum input length and recursion limit apply to every
    /// read and write here.
    /// </summary>
    public class JsonDataOperationsClass
    {
        //Method that deserializes a JSON string to JsonProfilesList object
        public JsonProfilesList GetJProfilesList(string filesList)
        {
            // Converting string and one level down object to JsonProfilesList
            var js = new JavaScriptSerializer();
            return js.Deserialize<JsonProfilesList>(filesList);
        }

        public string GetStringProfileList(JsonProfilesList jsonObject)
        {
            // Serializing JsonProfilesList object to JSON string format
            var js = new JavaScriptSerializer();
            return js.Serialize(jsonObject);
        }

        public JsonProfile GetJProfile(string _profile)
        {
            // Converting string and one level down object to JsonProfile
            var js = new JavaScriptSerializer();
            return js.Deserialize<JsonProfile>(_profile);
        }

        public string GetStringProfileData(JsonProfile _jprofile)
        {
            // Serializing JsonProfile object to JSON string format
            var js = new JavaScriptSerializer();
            return js.Serialize(_jprofile);
        }

        /// <summary>
        /// Parses a temp file holding a list of node names, with the same default settings as the
        /// other readers.
        /// </summary>
        public TempNodesList GetJNodes(string _data)
        {
            return new JavaScriptSerializer().Deserialize<TempNodesList>(_data);
        }

        public string GetStringNodes(TempNodesList _data)
        {
            // serializing TempNodesList object to JSON string format
            var js = new JavaScriptSerializer();
            return js.Serialize(_data);
        }

        public TempSpacesList GetJSpaces(string _data)
        {
            return new JavaScriptSerializer().Deserialize<TempSpacesList>(_data);
        }

        public string GetStringNameSpaces(TempSpacesList _data)
        {
            // serializing TempSpacesList object to JSON string format
            var js = new JavaScriptSerializer();
            return js.Serialize(_data);
        }
    }
}

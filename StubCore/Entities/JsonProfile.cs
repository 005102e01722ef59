/*
 * Data shapes for saved stub profiles and related values, with names matching JSON property names.
 * JsonProfile has the same fields as the form-side Profile except tempID and the posted files, and
 * keeps namespaces as TType id/value pairs. JsonProfilesList pairs a profile summary list with a
 * lastID counter. NodeData and ProfileNodes describe single node or key entries, and
 * OperationResponse reports completion, error flag and message.
 */
using System.Collections.Generic;


namespace StubCore.Entities
{
    public class JsonProfile
    {
        public int id { get; set; }
        public string reference { get; set; }
        public string name { get; set; }
        public string transportType { get; set; }
        public string requestType { get; set; }
        public int responseDelay { get; set; }

        public List<string> profileFiles { get; set; }
        public List<string> xmlNodes { get; set; }
        public List<TType> nameSpaces { get; set; }
    }

    public class JsonProfilesList
    {
        public int lastID { get; set; }
        public List<JProfile> profiles { get; set; }

    }

    public class JProfile
    {
        public int id { get; set; }
        public string name { get; set; }
        public string reference { get; set; }
        public string quoteType { get; set; }
    }

    public class NodeData
    {
        public string tempID { get; set; }
        public string nodeName { get; set; }
        public string nodeValue { get; set; }
        public string action { get; set; }
        public string route { get; set; }
        public string reference { get; set; }
    }

    public class ProfileNodes
    {
        public string id { get; set; }
        public string keyName { get; set; }
        public string keyValue { get; set; }
    }

    public class OperationResponse
    {
        public bool isCompleted { get; set; }
        public string message { get; set; }
        public bool isError { get; set; }
    }
}

/*
 * Generic id/value pair, used for namespaces and option lists.
 */
namespace StubCore.Entities
{
    public class TType
    {
        public string id { get; set; }
        public string value { get; set; }
    }
}

/*
 * Stored value that links one node (nodeID) to one file (fileID).
 */
namespace StubCore.Entities
{
    public class NodeValue
    {
        public int id { get; set; }
        public int nodeID { get; set; }
        public string value {get;set;}
        public int fileID { get; set; }
    }
}

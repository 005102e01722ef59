/*
 * Stored node value belonging to the profile given by profileID.
 */
namespace StubCore.Entities
{
    public class Node
    {
        public int id { get; set; }
        public int profileID { get; set; }
        public string value { get; set; }
    }
}

/*
 * Stored tag and value pair belonging to the profile given by profileID.
 */
namespace StubCore.Entities
{
    public class Namespace
    {
        public int id { get; set; }
        public int profileID { get; set; }
        public string tag { get; set; }
        public string value { get; set; }
    }
}

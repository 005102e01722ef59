/*
 * Record stored in the files list and tied to a profile by profileID; its dates are kept as plain
 * strings.
 */
namespace StubCore.Entities
{
    public class File
    {
        public int id { get; set; }
        public int profileID { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string createdDate { get; set; }
        public string lastUpdate { get; set; }
    }
}

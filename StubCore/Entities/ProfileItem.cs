/*
 * Profile record held in the profiles list. Its int id is what FrontCollector matches on and what
 * ProfilesCollector.GetLastID takes the maximum of.
 */
namespace StubCore.Entities
{
    public class ProfileItem
    {
        public int id {get;set;}
        public string name { get; set; }
        public string nameID { get; set; }
        public string link { get; set; }
        public string description { get; set; }
        public string outputTransport { get; set; }
        public int containsFiles {get;set;}
        public int containsNodes { get; set; }
        public int containsValues { get; set; }
    }
}

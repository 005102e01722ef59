/*
 * Plain record of an integer key with a value string and a code string; it has no behavior.
 */
namespace StubCore.Entities
{
    public class Option
    {
        public int key {
            get;
            set;
        }
        public string value {
            get;
            set;
        }
        public string code {
            get;
            set;
        }
    }
}

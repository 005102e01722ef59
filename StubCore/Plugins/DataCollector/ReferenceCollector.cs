/*
 * Collector whose file sits directly under Data, because it passes isRootLevel true; it adds
 * nothing to FrontCollector.
 */
namespace StubCore.Plugins.DataCollector
{
    public class ReferenceCollector : FrontCollector
    {

        private readonly string _name;
        private readonly string _folder;

        public ReferenceCollector(string name, string folder) : base(name, folder,true)
        {
            _name = name;
            _folder = folder;
        }

        

    }
}

/*
 * Filters the namespace records list, read through FrontCollector, to those of one profile. An
 * empty list and a profile without namespaces are logged separately, and both return an empty
 * list.
 */
using System.Collections.Generic;
using System.Linq;

namespace StubCore.Plugins.DataCollector
{
    public class NamespaceCollector : FrontCollector
    {
        private readonly string sourceName;
        private readonly string namespFolder;
        public NamespaceCollector(string name, string folder) : base(name, folder)
        {
            this.sourceName = name;
            this.namespFolder = folder;
        }
        public List<Entities.Namespace> GetNamespacesForProfile(int id)
        {
            var namespacesList = new List<Entities.Namespace>();
            
            var list = GetFiles<Entities.Namespace>();
            if(list.Count>0)
            {
                // Where keeps file order: with id 3 and records for profiles 3, 1, 3, the result
                // holds the first and third records.
                namespacesList = list.Where(space => space.profileID == id).ToList();
                if (namespacesList.Count == 0) {
                    _logger.NoItemsFoundForProfile(id, namespFolder);
                }
            }
            else
            {
                _logger.ItemsListNotExists(namespFolder);
            }
            return namespacesList;
        }
    }
}

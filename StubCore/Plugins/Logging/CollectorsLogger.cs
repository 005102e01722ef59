/*
 * Formats the collectors' not-found and empty-list messages and writes them at Info level through
 * the shared NLog logger from DataLogger. Most messages take the collector folder name as type and
 * build a bracketed prefix from it.
 */
using System.Collections.Generic;

namespace StubCore.Plugins.Logging
{
    public class CollectorsLogger : DataLogger
    {
        public void ItemWasNotFound<T>(T item, int id)
        {

            // The item value itself is not used. The full type name, for example
            // StubCore.Entities.Node, fills both {0} slots.
            var _type = typeof(T).ToString();
                var _result = string.Format("[FrontCollector - GetItem: {0}] The {0} with ID: {1} was not found", _type, id);
               
            _logger.Info(_result);
            
        }

        public void ProfileListNotExists(string type)
        {
            var _result = string.Format("[{0}Collector] The list of items is empty or not exists",type);
            _logger.Info(_result);
        }

        public void UpdateObjectNotFound(int id, string type)
        {
            var _result = string.Format("[{0}Collector] Cannot update item with ID: {1} not found.", type, id);

            _logger.Info(_result);
        }

        public void DeleteObjectNotFound(int id, string type)
        {
            var _result = string.Format("[{0}Collector] Cannot delete item with ID: {1} not found.", type, id);
            _logger.Info(_result);
        }

        public void NoValuesFoundForNode(int id) {
            var _result = string.Format("[NodeValuesCollector] No values was found for node with ID: {0}", id);
            _logger.Info(_result);
        }

        public void NoValuesFoundForNodes(List<int> nodes)
        {
            var _ids = string.Empty;
            foreach(var _node in nodes)
            {
                // Each id is followed by a semicolon: [3, 7] gives "3;7;", and an empty list gives
                // an empty string.
                _ids = _ids + _node + ";";
            }
            var _result = string.Format("[NodeValuesCollector] No values was found for nodes with IDs: {0}", _ids);
            _logger.Info(_result);
        }

        public void ItemsListNotExists(string type)
        {
            // The type fills the prefix and its lower-case form fills the noun. Example:
            // "Profiles" gives "[ProfilesCollector] The list of profiles is empty or not exists".
            var _result = string.Format("[{0}Collector] The list of {1} is empty or not exists", type, type.ToLower());
            _logger.Info(_result);

        }

        public void NoFileValuesWasFound(int id) {

            var _result = string.Format("[NodeValuesCollector] No values was found for file with ID: {0}", id);
            _logger.Info(_result);
        }

        public void NoItemsFoundForProfile(int id, string type)
        {
            // Example: id 4 and type "Nodes" give "[NodesCollector] No nodes was found for profile
            // with ID: 4".
            var _result = string.Format("[{0}Collector] No {1} was found for profile with ID: {2}", type, type.ToLower(),id);
            _logger.Info(_result);
        }

        public void IndexListZero()
        {
            var _result = "[ProfilesCollector] Cannot find last index, list is empty. Return zero";
            _logger.Info(_result);
        }
    }
}

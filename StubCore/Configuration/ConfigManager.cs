/*
 * Builds a ConfigSet from one of the two fixed name tables in Configuration. The key becomes the
 * folder, and the key's mapped value plus the configured data type becomes the file name.
 */
using StubCore.Entities.Response;
using System.Collections.Generic;

namespace StubCore.Configuration
{
    public static class ConfigManager
    {
       

        public static ConfigSet GetConfig(string key)
        {
            var _config = Configuration.DatabaseFolders;
            return CreateConfigSet(_config, key);
        }

        public static ConfigSet GetOptions(string key)
        {
            var _config = Configuration.Options;
            return CreateConfigSet(_config, key);
        }

        /// <summary>
        /// Indexing _config throws KeyNotFoundException for a key that is not in the table.
        /// Example: GetConfig("NodeValues") gives folder "NodeValues" and file "node-values."
        /// followed by DataType.
        /// </summary>
        private static ConfigSet CreateConfigSet(Dictionary<string,string> _config, string key) {

            return new ConfigSet {

                                            folder = key, 
                                            file = _config[key]+"."+Configuration.DataType
                                        
                                        };
        }


    }
}

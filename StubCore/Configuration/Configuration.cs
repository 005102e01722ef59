/*
 * Holds application settings. Title, version, description and data type are read from the
 * systemSettings section of the app config on every access, while the folder and option tables are
 * fixed in code.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Collections.Specialized;

namespace StubCore.Configuration
{
    public static class Configuration
    {
        public static string SystemTitle
        {
            get
            {
                // The section must exist and be a NameValueCollection. A missing key returns null,
                // and ToString then throws NullReferenceException; the same holds for the other
                // section readers below.
                NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection("systemSettings");
                return section["title"].ToString();
            }
        }
        public static string SystemVersion
        {
            get
            {
                NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection("systemSettings");
                return section["version"].ToString();
            }
        }

        public static string SystemDescription
        {
            get
            {
                NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection("systemSettings");
                return section["description"].ToString();
            }
        }




        public static Dictionary<string,string> DatabaseFolders
        {
            get {
                // A new dictionary is built on each get, so a caller that changes the result does
                // not affect later reads. Keys name folders and values name the files inside them.
                return new Dictionary<string, string>
                {
                    {"Profiles","profiles" },
                    {"Files","files" },
                    {"Nodes", "nodes" },
                    {"NodeValues", "node-values" },
                    {"NameSpaces", "namespace-values" },
                };
            }
        }

        public static Dictionary<string, string> Options
        {
            get
            {
                return new Dictionary<string, string>
                {
                    {"OutputTransport","output-transport" },
                    {"InputTransport","input-transport" },
                    {"RequestType","request-type" },
                    {"ContentEncoding","content-encoding" },
                };
            }
        }

        public static string DataType
        {
            get
            {
                // ConfigManager and MigrationOperations append this after a dot to form file
                // extensions, so with "json" a file becomes name.json.
                NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection("systemSettings");
                return section["datatype"].ToString();
            }
        }
    }
}

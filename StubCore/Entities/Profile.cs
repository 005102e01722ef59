/*
 * Profile as submitted from a form, keyed by pid plus an optional tempID. TempFilesOperations
 * merges its file, node and namespace lists with stored and temporary data.
 */
using System.Collections.Generic;
using System.Web;

namespace StubCore.Entities
{
    public class Profile
    {
        public int pid { get; set; }
        public string tempID { get; set; }
        public string pref { get; set; }
        public string pname { get; set; }
        public string ptransport { get; set; }
        public string requestType { get; set; }
        public int responseDelay { get; set; }

        public List<string> pFiles { get; set; }
        public List<string> pXmlNodesList { get; set; }
        public List<TType> pNameSpaces { get; set; }
        /// <summary>
        /// Uploaded files from the request; their FileName values are merged into pFiles.
        /// </summary>
        public HttpPostedFileBase[] pFileData { get; set; }

    }
}

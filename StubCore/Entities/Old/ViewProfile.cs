/*
 * Form-shaped profile model holding scalar settings, lists of file names and node entries, and the
 * uploaded files as HttpPostedFileBase objects. It has no behavior of its own.
 */
using System.Collections.Generic;
using System.Web;

namespace StubCore.Entities.Old
{
    public class ViewProfile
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
        public HttpPostedFileBase[] pFileData { get; set; }

    }
}

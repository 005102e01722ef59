/*
 * Serves profile files named in a comma-separated list. The constructor loads the profile only
 * when a name and a list are present. InitResponse returns a JSON string, an XElement or, on
 * failure, the OperationResponse, hence the object return type.
 */
using StubCore.Plugins.Helpers;
using StubCore.Plugins.DataOperations;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace StubCore.Plugins.QueryOperations
{
    public class QueryData
    {
        private string _profile;
        private List<string> _files;
        private bool notEmpty;
        public QDataOperations _qhelper = new QDataOperations();

        public QueryData(string profile, string inputFileString)
        {
            _profile = profile;
            _files = CheckFilesList(inputFileString);

            notEmpty = _qhelper.ValidateProfileData(profile, _files);
            if (notEmpty)
            {
                // Give information about Profile;
                _qhelper.SetProfile(_profile);
            }
        }

        public object InitResponse()
        {
            ODataResponse _odata = new ODataResponse();
            _odata.SetMessage("Some data of request is missed");

            if (notEmpty)
            {
                _odata.ResetEssense(_qhelper.GetFileByRequest(_files));
                
                if (_odata._opr.isCompleted)
                {
                    // The file must hold XML even for JSON profiles; it is converted with
                    // JsonConvert.SerializeXmlNode, so <r><a>1</a></r> becomes {"r":{"a":"1"}}.
                    XElement element = XElement.Parse(_odata._opr.message);
                    string type = _qhelper._profile.transportType;
                    switch (type)
                    {
                        case "json":
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(element.ToString());
                            return JsonConvert.SerializeXmlNode(doc.DocumentElement);
                        default:
                            return _qhelper.ValidateResponse(element);
                    }
                }
            }

            return _odata._opr;
        }

        public List<string> CheckFilesList(string files)
        {
            // Splits on commas without trimming: "a.xml, b.xml" gives "a.xml" and " b.xml". Null
            // or empty input gives null, which fails validation.
            List<string> _files = string.IsNullOrEmpty(files) ? null : new List<string>(files.Split(','));

            return _files;
        }
    }
}

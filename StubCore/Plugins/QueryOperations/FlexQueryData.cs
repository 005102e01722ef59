/*
 * Answers stub requests from a profile's stored files. The four-argument constructor takes a
 * request body and content type. InitResponse then picks file names out of the body, using the
 * profile's xmlNodes as XPath expressions, JSON paths or form keys. ValidateResponse turns the
 * matched file into a JSON, XML or redirect ResponseData in _response. The two-argument
 * constructor names the file directly for InitGetResponse. Both constructors load the profile
 * through QDataOperations, which later methods read via _qhelper._profile.
 */
using Newtonsoft.Json.Linq;
using StubCore.Entities;
using StubCore.Plugins.Helpers;
using StubCore.Plugins.DataOperations;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Specialized;

namespace StubCore.Plugins.QueryOperations
{
    public class FlexQueryData
    {
        private string _profile;
        private string _transportType;
        private string _stream;
        private string _method;
        public ResponseData _response;
        public QDataOperations _qhelper = new QDataOperations();
        private string _fileName;
        public FlexQueryData(string profileName, string file)
        {
            _profile = profileName;
            _fileName = file;

            if (!string.IsNullOrEmpty(profileName))
            {
                // Give information about Profile;
                _qhelper.SetProfile(profileName);
            }

        }

        public FlexQueryData(string profileName, string method, string type, string stream)
        {
            _profile = profileName;
            _transportType = IdentifyType(type);
            _stream = stream;
            _method = method;

            if (!string.IsNullOrEmpty(profileName))
            {
                // Give information about Profile;
                _qhelper.SetProfile(profileName);
            }
        }

        public OperationResponse InitResponse()
        {
            ODataResponse _odata = new ODataResponse();
            List<string> _files = new List<string>();

            // Any content type other than JSON or form data, text/xml for example, goes to the XML
            // parser.
            switch (_transportType)
            {
                case "application/json":
                    _files = FindFilesJson();
                    break;
                case "application/x-www-form-urlencoded":
                    _files = FindFilesForm();
                    break;
                default:
                    _files = FindFilesXML();
                    break;

            }           

            return ValidateResponse(_odata, _files)._opr;
        }

        public OperationResponse InitGetResponse()
        {
            ODataResponse _odata = new ODataResponse();
            List<string> _files = new List<string>() { _fileName };

            return ValidateResponse(_odata, _files)._opr;
        }

        /// <summary>
        /// When the profile name and file list are present, the wrapper adopts the query's
        /// response. On a match the file contents go into _response, chosen by _method and the
        /// profile's transportType, and the message is replaced with a greeting. The delay applies
        /// whenever validation passed, even with no matching file, and blocks the thread:
        /// responseDelay 3 sleeps 3000 ms.
        /// </summary>
        public ODataResponse ValidateResponse(ODataResponse _odata, List<string> _files)
        {
            if (_qhelper.ValidateProfileData(_profile, _files))
            {
                OperationResponse _opr = _qhelper.GetFileByRequest(_files);
                _odata.ResetEssense(_opr);
                if (_opr.isCompleted)
                {
                    if (_method != "redirect")
                    {
                        // _transportType is overwritten here with the profile's type and becomes
                        // the response content type; any transportType other than "json" gives
                        // XML.
                        string type = _qhelper._profile.transportType;

                        switch (type)
                        {
                            case "json":
                                _transportType = "application/json";
                                SetJsonResponse(_opr.message);
                                break;
                            default:
                                _transportType = "application/xml";
                                SetXmlResponse(_opr.message);
                                break;
                        }                        
                    }
                    else
                    {
                        SetRedirectResponse(_opr.message);
                    }

                    _odata.SetMessage("The STUB is sending you greetings!");
                }
                if (_qhelper._profile.responseDelay > 0)
                {
                    Thread.Sleep(_qhelper._profile.responseDelay * 1000);
                }
            }
            else
            {
                _odata.SetMessage("Profile or profile files can not be found");
            }

            return _odata;
        }

        public List<string> FindFilesXML()
        {
            XmlDocument doc = new XmlDocument();
            // With XmlResolver null, DTDs and external entities in the body are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(_stream);

            List<string> _files = new List<string>() {"manuscript.xml"};

            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);

            // Prefixes come from the profile's namespaces when it has any, otherwise from a fixed
            // default set; the xmlNodes expressions must use prefixes registered here.
            if (_qhelper._profile.nameSpaces != null && _qhelper._profile.nameSpaces.Count > 0)
            {
                foreach (var space in _qhelper._profile.nameSpaces)
                {
                    manager.AddNamespace(space.id, space.value);
                }
            }
            else
            {
                manager.AddNamespace("base", "base");
                manager.AddNamespace("b", "base");
                manager.AddNamespace("i", "http://www.w3.org/2001/XMLSchema-instance");
                manager.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                manager.AddNamespace("v0", "http://schemas.example/v0.1/");
            }

            // manuscript.xml is kept only for the abstract-document request. Otherwise each
            // xmlNodes entry n is evaluated as //n and the inner text of its first match is taken,
            // so v0:fileName matching <v0:fileName>a.xml</v0:fileName> yields a.xml.
            if(!FindManuscript(doc, manager))
            {
                _files.Clear();
                foreach (string n in _qhelper._profile.xmlNodes)
                {
                    XmlNode node = doc.SelectSingleNode("//" + n, manager);
                    if (node != null && node.InnerText != null)
                    {
                        _files.Add(node.InnerText);
                    }
                }
            }

            return _files;
        }

        /// <summary>
        /// Each xmlNodes entry is a JSON path for SelectToken; a path with no match adds a null
        /// entry rather than being skipped.
        /// </summary>
        public List<string> FindFilesJson()
        {
            List<string> _files = new List<string>();

            JObject joResponse = JObject.Parse(_stream);

            foreach (var node in _qhelper._profile.xmlNodes)
            {
                string prop = (string)joResponse.SelectToken(node);
                _files.Add(prop);
            }

            return _files;
        }

        /// <summary>
        /// Unlike the JSON variant, missing or empty form values are skipped.
        /// </summary>
        public List<string> FindFilesForm()
        {
            List<string> _files = new List<string>();
            NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(_stream);
            foreach (var node in _qhelper._profile.xmlNodes)
            {
                string prop = nvc[node];
                if (!string.IsNullOrEmpty(prop))
                    _files.Add(prop);
            }

            return _files;
        }

        /// <summary>
        /// Drops parameters after the first semicolon: "application/json; charset=utf-8" gives
        /// "application/json". _type must not be null.
        /// </summary>
        public string IdentifyType(string _type)
        {
            string[] types = _type.Split(';');
            return types[0];
        }

        /// <summary>
        /// JObject.Parse requires the file to hold a JSON object; the content type becomes, for
        /// example, "application/json; encoding='utf-8'".
        /// </summary>
        public void SetJsonResponse(string fileResponse)
        {
            _response = new ResponseData()
            {
                _jsonResponse = JObject.Parse(fileResponse),
                _contentType = _transportType + "; encoding='utf-8'",
                _statusCode = HttpStatusCode.OK
            };
        }

        public void SetXmlResponse(string fileResponse)
        {            
            XElement element = XElement.Parse(fileResponse);
            _response = new ResponseData()
            {
                _xmlResponse = element,
                _contentType = _transportType + "; encoding='utf-8'",
                _statusCode = HttpStatusCode.OK
            };
        }

        /// <summary>
        /// The file's contents are used as the redirect target, with status 302 Found.
        /// </summary>
        public void SetRedirectResponse(string fileResponse)
        {
            _response = new ResponseData()
            {
                _redirectUrl = fileResponse,
                _statusCode = HttpStatusCode.Found
            };
        }

        /// <summary>
        /// XPath without a prefix matches only elements in no namespace. This is therefore true
        /// only for an unprefixed Session.setDocumentRq element whose document attribute is exactly
        /// _abs.
        /// </summary>
        public bool FindManuscript(XmlDocument doc, XmlNamespaceManager manager)
        {
            bool isAbstract = false;
            XmlNode node = doc.SelectSingleNode("//Session.setDocumentRq", manager);
            if (node != null && node.Attributes != null)
            {
                XmlAttribute attr = node.Attributes["document"];
                if (attr != null && attr.Value == "_abs")
                {
                    isAbstract = true;
                }                
            }

            return isAbstract;
        }
    }
}

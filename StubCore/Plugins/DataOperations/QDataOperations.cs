/*
 * Holds one loaded profile and serves its data files. SetProfile stores the name and loads the
 * profile JSON, and GetFileByRequest then reads a requested file only if the profile lists it.
 * SetProfile must run first, or _profile stays null.
 */
using StubCore.Entities;
using StubCore.Plugins.Helpers;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace StubCore.Plugins.DataOperations
{
    public class QDataOperations
    {
        public JsonProfile _profile;
        private string profileName;

        public OperationResponse GetFileByRequest(List<string> files)
        {
            ODataResponse _odata = new ODataResponse();
            _odata.SetMessage("File with this name not exist");
            // The loop does not stop at a match, so the last listed name wins: for
            // ["a.xml","b.xml"] with both in profileFiles, the message holds b.xml's contents.
            // With no match the response keeps the failed defaults and the not-found message.
            foreach (var item in files)
            {
                if (_profile.profileFiles.Contains(item))
                {
                    DataHelper _dhelper = new DataHelper();
                    _odata.SetMessage(_dhelper.OpenProfileDataFile(profileName, item));
                    _odata.SetError(false);
                    _odata.SetComplete(true);                  
                }
            }

            return _odata._opr;
        }

        public void GetProfileData()
        {
            DataHelper _dhelper = new DataHelper();
            _profile = _dhelper.GetProfileData(profileName);
        }

        /// <summary>
        /// An empty but non-null list passes.
        /// </summary>
        public bool ValidateProfileData(string _profile, List<string> _files)
        {
            if (!string.IsNullOrEmpty(_profile) && _files != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetProfile(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                profileName = name;
                GetProfileData();
            }
        }

        /// <summary>
        /// Gathers error texts into a local list from two places: child elements of responses whose
        /// status attribute exists and is not success, and errors/error. The element passed in is
        /// returned as is.
        /// </summary>
        public XElement ValidateResponse(XElement response)
        {
            List<string> listOfMessages = new List<string>();

            IEnumerable<XElement> responses = response.Elements("responses").Elements();
            foreach (var element in responses)
            {
                var statusAttr = (string)element.Attribute("status");
                if (statusAttr != null && statusAttr != "success")
                {
                    var descendants = element.Descendants("error");
                    foreach (var err in descendants)
                    {
                        listOfMessages.Add(err.Value);
                    }
                }
            }


            var errors = response.Elements("errors").Elements("error");
            if (errors.Count() != 0)
            {
                foreach (var err in errors)
                {
                    listOfMessages.Add(err.Value);
                }
            }
            

            return response;
        }
    }
}

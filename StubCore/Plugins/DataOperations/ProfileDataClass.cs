/*
 * Saves and deletes profiles across three stores under App_Data: the shared profile index (written
 * by DataHelper.SaveFile with no route), one JSON file per profile named by its reference, and a
 * folder of uploaded data files per reference. SaveProfileData runs its steps in a fixed order:
 * index, profile file, data files, then temp node and namespace cleanup. It stops at the first
 * failure without undoing earlier writes. DeleteProfile follows the same stop-at-first-failure
 * pattern, and the two DeleteFile methods rewrite one stored profile with a single entry filtered
 * out.
 */
using System;
using StubCore.Entities;
using StubCore.Plugins.Helpers;
using System.Collections.Generic;

namespace StubCore.Plugins.DataOperations
{
    public class ProfileDataClass
    {
        /// <summary>
        /// isNew chooses between replacing the index entry with the same id and appending a new
        /// entry. A failed save step returns isCompleted false and isError true; success keeps the
        /// message set at the start.
        /// </summary>
        public OperationResponse SaveProfileData(Profile newProfile, bool isNew)
        {
            ODataResponse _odata = new ODataResponse();
            _odata.SetMessage("Profile was succesfully saved");
            _odata.SetComplete(true);
            _odata.SetError(false);
            DataHelper _dhelper = new DataHelper();
            
            JsonProfilesList profiles = _dhelper.GetListOfProfiles();
            // tempList is the same list object held by profiles, taken before any change. On the
            // new path the Add below also puts the new entry into it, so SaveProfile finds the
            // profile's id there and clears an existing file with that reference before writing.
            List< JProfile> tempList = profiles.profiles;
            JProfile newObject = new JProfile()
            {
                id = newProfile.pid,
                name = newProfile.pname,
                reference = newProfile.pref,
                quoteType = newProfile.requestType
            };

            try
            {
                JsonDataOperationsClass newJsonObject = new JsonDataOperationsClass();

                if (!isNew)
                {
                    // UpdateProfileList returns a fresh list with matching ids replaced; an id
                    // that is not in the index is not added.
                    profiles = _dhelper.UpdateProfileList(profiles, newObject);
                }
                else
                {
                    profiles.profiles.Add(newObject);
                    // lastID becomes one past the new id; pid 7 gives lastID 8.
                    profiles.lastID = (newProfile.pid + 1);
                }

                // The index is written first, so if a later step fails the index already names the
                // profile.
                if (!_dhelper.SaveFile(newJsonObject.GetStringProfileList(profiles))) {
                    _odata.SetMessage("Can't save the list");
                    _odata.SetComplete(false);
                    _odata.SetError(true);
                    return _odata._opr;
                }

                if (!SaveProfileFile(tempList, newProfile))
                {
                    _odata.SetMessage("Can't save profile file with ID: " + newProfile.pid);
                    _odata.SetComplete(false);
                    _odata.SetError(true);
                    return _odata._opr;
                }

                if (!SaveProfileDataFiles(newProfile))
                {
                    _odata.SetMessage("Can't save the data files for profile with ID: " + newProfile.pid);
                    _odata.SetComplete(false);
                    _odata.SetError(true);
                    return _odata._opr;
                }
            }
            catch (Exception ex)
            {
                _odata.SetMessage("Can't save the profile: " + ex.Message);
                _odata.SetComplete(false);
                _odata.SetError(true);
                return _odata._opr;
            }

            // Temp files keyed by tempID are removed only after the save steps succeeded;
            // DeleteFile also reports true when the file does not exist.
            if (_odata._opr.isCompleted)
            {
                bool _nodes = _dhelper.DeleteFile("~/App_Data/json/temp_profiles/" + newProfile.tempID + "_node.json");
                bool _spaces = _dhelper.DeleteFile("~/App_Data/json/temp_profiles/" + newProfile.tempID + "_namespace.json");
                if (!_nodes || !_spaces)
                {
                    // Picks the message by which deletion failed: both give "temp files", only the
                    // node file gives "node temp file", only the namespace file gives "namespace
                    // temp file".
                    string clearString = !_nodes ? (!_nodes && !_spaces ? "temp files" : "node temp file") : "namespace temp file";
                    _odata.SetMessage("Can't delete the " + clearString);
                    // The profile itself is saved, so the response stays completed but is flagged
                    // as an error to report the leftover temp file.
                    _odata.SetComplete(true);
                    _odata.SetError(true);
                    return _odata._opr;
                }
            }

            return _odata._opr;
        }    

        /// <summary>
        /// Keeps every index entry whose reference differs from _refID and keeps lastID unchanged.
        /// Then it deletes the profile file and its data folder, stopping at the first failure.
        /// </summary>
        public OperationResponse DeleteProfile(string _refID)
        {
            ODataResponse _odata = new ODataResponse();
            _odata.SetMessage("Profile was succesfully removed");
            _odata.SetComplete(true);
            _odata.SetError(false);
            DataHelper dhelper = new DataHelper();

            JsonProfilesList list = new JsonProfilesList();
            JsonProfilesList temp_list = dhelper.GetListOfProfiles();
            list.lastID = temp_list.lastID;
            list.profiles = new List<JProfile>();
            foreach (JProfile item in temp_list.profiles)
            {
                if (item.reference != _refID)
                {
                    list.profiles.Add(item);
                }
            }

            JsonDataOperationsClass jsonObject = new JsonDataOperationsClass();

            if (!dhelper.SaveFile(jsonObject.GetStringProfileList(list)))
            {
                _odata.SetMessage("Can't update file with list of profiles");
                _odata.SetComplete(false);
                _odata.SetError(true);
                return _odata._opr;
            }

            // The helpers treat a missing profile file or data folder as success, so deleting a
            // partly saved profile can still complete.
            if (!dhelper.DeleteProfile(_refID))
            {
                _odata.SetMessage("Can't delete profile file");
                _odata.SetComplete(false);
                _odata.SetError(true);
                return _odata._opr;
            }

            if (!dhelper.DeleteProfileDataFiles(_refID))
            {
                _odata.SetMessage("Can't delete data files of profile");
                _odata.SetComplete(false);
                _odata.SetError(true);
                return _odata._opr;
            }

                return _odata._opr;
        }

        

        /// <summary>
        /// Copies the Profile fields into the stored JsonProfile shape and writes it to the file
        /// named by its reference. _list only decides whether SaveProfile deletes an existing file
        /// with that reference first.
        /// </summary>
        public bool SaveProfileFile(List<JProfile> _list, Profile _profile)
        {
            // Create the object of data manager;
            DataHelper _dhelper = new DataHelper();

            JsonProfile _jprofile = new JsonProfile()
            {
                id = _profile.pid,
                reference = _profile.pref,
                name = _profile.pname,
                responseDelay = _profile.responseDelay,
                transportType = _profile.ptransport,
                requestType = _profile.requestType,
                profileFiles = _profile.pFiles,
                xmlNodes = _profile.pXmlNodesList,
                nameSpaces = _profile.pNameSpaces
            };

            return _dhelper.SaveProfile(_list, _jprofile);
        }

        public bool SaveProfileDataFiles(Profile _profile)
        {
            DataHelper _dhelper = new DataHelper();
            
            return _dhelper.SaveFileWithoutContent(_profile);
        }

        /// <summary>
        /// Loads the stored profile by data.reference, drops every xmlNodes entry equal to
        /// data.nodeName (duplicates included) and rewrites the file. It passes the index list, so
        /// SaveProfile deletes the old file first when the id is listed.
        /// </summary>
        public bool DeleteFileNode(NodeData data)
        {            
            DataHelper _dhelper = new DataHelper();
            List<JProfile> _profiles = _dhelper.GetListOfProfiles().profiles;
            List<string> _newNodes = new List<string>();
            JsonProfile profile = _dhelper.GetProfileData(data.reference);
            foreach(string node in profile.xmlNodes)
            {
                if(node != data.nodeName)
                {
                    _newNodes.Add(node);
                }
            }
            profile.xmlNodes = _newNodes;

            return _dhelper.SaveProfile(_profiles, profile);
        }

        /// <summary>
        /// Works like DeleteFileNode but matches namespace entries by id against data.nodeName; the
        /// namespace value is not compared.
        /// </summary>
        public bool DeleteFileNamespace(NodeData data)
        {
            DataHelper _dhelper = new DataHelper();
            List<JProfile> _profiles = _dhelper.GetListOfProfiles().profiles;
            List<TType> _newSpaces = new List<TType>();
            JsonProfile profile = _dhelper.GetProfileData(data.reference);
            
            foreach (TType space in profile.nameSpaces)
            {
                if (space.id != data.nodeName)
                {
                    _newSpaces.Add(space);
                }
            }
            profile.nameSpaces = _newSpaces;

            return _dhelper.SaveProfile(_profiles, profile);
        }
    }        
}

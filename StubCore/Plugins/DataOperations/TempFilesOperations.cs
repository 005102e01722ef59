/*
 * Builds a profile's node, namespace and file lists by merging three sources: the lists already on
 * the Profile, the stored profile loaded by pid, and, when a temp id was given, temporary files
 * read by type. Each method extends the Profile's own list in place and returns that same list.
 * Stored entries are appended as they are, while temp entries and posted file names are added only
 * when not already present.
 */
using System.Collections.Generic;
using System.Linq;
using StubCore.Entities;
using System.Web;
using StubCore.Plugins.Helpers;

namespace StubCore.Plugins.DataOperations
{
    public class TempFilesOperations
    {
        string _tempId;
        DataHelper _dhelper = new DataHelper();
        JsonDataOperationsClass _json = new JsonDataOperationsClass();
        /// <summary>
        /// Set once in the constructor; false for a null or empty temp id, which turns off the temp
        /// file reads.
        /// </summary>
        bool isActive;

        public TempFilesOperations(string tempId)
        {
            _tempId = tempId;
            isActive = !string.IsNullOrEmpty(tempId);
        }

        public List<string> GetNodeTempData(Profile _profile)
        {
            // Same list object as the profile's, so the additions below also change the profile.
            // Example: profile ["a"], stored ["a","b"], temp ["b","c"] gives ["a","a","b","c"].
            List<string> _nodes = _profile.pXmlNodesList;

            JsonProfile _fromFile = _dhelper.GetProfileData(_profile.pid);

            if (_fromFile != null)
                _nodes.AddRange(_fromFile.xmlNodes);

            if (isActive)
            {
                // An empty or null result skips the merge, leaving the profile and stored entries
                // only.
                string content = _dhelper.OpenTempFile(_tempId, "node");
                if (!string.IsNullOrEmpty(content))
                    foreach (string _node in _json.GetJNodes(content).nodes)
                    {
                        if (!_nodes.Contains(_node))
                            _nodes.Add(_node);
                    }
            }


            return _nodes;

        }

        public List<TType> GetNameSpaceTempData(Profile _profile)
        {
            List<TType> _namespaces = _profile.pNameSpaces;

            JsonProfile _fromFile = _dhelper.GetProfileData(_profile.pid);

            if (_fromFile != null)
                _namespaces.AddRange(_fromFile.nameSpaces);


            if (isActive)
            {
                string content = _dhelper.OpenTempFile(_tempId, "namespace");
                if (!string.IsNullOrEmpty(content))
                    foreach (TType _space in _json.GetJSpaces(content).namespaces)
                    {
                        // Exact match on id: a temp namespace is skipped when an existing one has its id.
                        if (_namespaces.Where(x=>x.id == _space.id).FirstOrDefault() == null)
                            _namespaces.Add(_space);
                    }
            }

            return _namespaces;
        }

        public List<string> GetProfileFiles(Profile _profile)
        {
            // As with nodes, this is the profile's own list, extended in place.
            List<string> _files = _profile.pFiles;
            HttpPostedFileBase[] _filesPosted = _profile.pFileData;


            JsonProfile _fromFile = _dhelper.GetProfileData(_profile.pid);
            if (_fromFile != null)
                _files.AddRange(_fromFile.profileFiles);

            // The loop runs only when the posted array has entries and its first entry is not
            // null; a later entry is not checked before FileName is read.
            if (_filesPosted.Length > 0 && _filesPosted[0] != null)
            {
                foreach (HttpPostedFileBase _file in _profile.pFileData)
                {
                    if (!_files.Contains(_file.FileName))
                        _files.Add(_file.FileName);

                }
            }
            

            return _files;

            
        }

    }

}

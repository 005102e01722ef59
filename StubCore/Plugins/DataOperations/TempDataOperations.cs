/*
 * Edits the temporary node and namespace lists kept while a profile is being built; each is stored
 * as JSON in temp_profiles under tempID + "_" + type. An instance is bound to one NodeData and one
 * type, and the add and delete methods do nothing unless the node has a non-empty nodeName. Reads
 * go through FindTempProfile, whose completed flag signals that the temp file exists and whose
 * message carries its raw JSON. On the edit route the delete methods change the saved profile
 * through ProfileDataClass instead of the temp file.
 */
using StubCore.Entities;
using StubCore.Plugins.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace StubCore.Plugins.DataOperations
{
    public class TempDataOperations
    {
        private NodeData _node;
        private bool isActive;
        private string _tempName;
        private string _type;
        private DataHelper _dhelper = new DataHelper();

        public TempDataOperations(NodeData data, string type)
        {
            _node = data;
            _type = type;
            isActive = _node != null && !string.IsNullOrEmpty(_node.nodeName);
            // With a null NodeData, _tempName stays null and isActive is false, so the add and
            // delete methods return early.
            _tempName = data == null ? null : data.tempID;
        }

        /// <summary>
        /// Puts the new node first, then appends existing nodes not already present: existing
        /// ["a","b"] plus "b" yields ["b","a"]. With no temp file the list holds only the new node.
        /// Returns the result of writing the file, or false when inactive.
        /// </summary>
        public bool AddNewNode()
        {
            bool isDone = false;
            if (isActive)
            {
                OperationResponse _opr = FindTempProfile();
                JsonDataOperationsClass _jdata = new JsonDataOperationsClass();
                TempNodesList tnode = new TempNodesList() { nodes = new List<string>() { _node.nodeName } };
                if (_opr.isCompleted)
                {
                    foreach (var item in (_jdata.GetJNodes(_opr.message)).nodes)
                    {
                        if (!tnode.nodes.Contains(item))
                        {
                            tnode.nodes.Add(item);
                        }
                    }
                }
                isDone = _dhelper.SaveTempFile(_jdata.GetStringNodes(tnode), _tempName + "_" + _type);
            }

            return isDone;
        }

        public bool AddNewNameSpace()
        {
            bool isDone = false;
            if (isActive)
            {
                OperationResponse _opr = FindTempProfile();
                JsonDataOperationsClass _jdata = new JsonDataOperationsClass();
                // Starts with the new namespace so it wins over an existing one with the same id:
                // existing [{x:1},{y:2}] plus {x:9} gives [{x:9},{y:2}]. Values are not compared.
                TempSpacesList tnode = new TempSpacesList() { namespaces = new List<TType>() { new TType { id = _node.nodeName, value = _node.nodeValue } } };
                if (_opr.isCompleted)
                {
                    foreach (var item in (_jdata.GetJSpaces(_opr.message)).namespaces)
                    {
                        var keyVar = tnode.namespaces.Where(x => x.id == item.id).FirstOrDefault();
                        if (keyVar == null)
                        {
                            tnode.namespaces.Add(item);
                        }
                    }
                }
                isDone = _dhelper.SaveTempFile(_jdata.GetStringNameSpaces(tnode), _tempName + "_" + _type);
            }

            return isDone;
        }

        public OperationResponse DeleteNode()
        {
            ODataResponse _odata = new ODataResponse();
            JsonDataOperationsClass _jdata = new JsonDataOperationsClass();
            _odata.SetMessage("The node was not deleted");
            if (isActive)
            {
                string tempName = _tempName;
                NodeData data = _node;

                // The edit route changes the saved profile file; any other route edits the temp
                // file.
                if (_node.route == "edit")
                {
                    ProfileDataClass _pdata = new ProfileDataClass();
                    if (_pdata.DeleteFileNode(data))
                    {
                        _odata.SetMessage("The node was deleted successfully");
                        _odata.SetComplete(true);
                        _odata.SetError(false);
                    }
                }
                else
                {
                    // Without a temp file the response stays not completed and keeps the default
                    // message.
                    OperationResponse _opr = FindTempProfile();
                    if (_opr.isCompleted)
                    {
                        List<string> _nodes = new List<string>();
                        TempNodesList tnodeList = new TempNodesList();
                        foreach (string item in (_jdata.GetJNodes(_opr.message)).nodes)
                        {
                            if (item != data.nodeName)
                            {
                                _nodes.Add(item);
                            }

                        }
                        tnodeList.nodes = _nodes;
                        // Try to delete temp_file
                        if (!_dhelper.DeleteFile("~/App_Data/json/temp_profiles/" + _tempName + "_" + _type + ".json"))
                        {
                            _odata.SetMessage("Can't delete " + _type + "file with tempID: " + tempName);
                            return _odata._opr;
                        }

                        // Try to save empty temp file
                        if (!_dhelper.SaveTempFile(_jdata.GetStringNodes(tnodeList), _tempName + "_" + _type))
                        {
                            _odata.SetMessage("Can't save " + _type + "file with tempID: " + tempName);
                            return _odata._opr;
                        }

                        _odata.SetMessage("The node was deleted successfully");
                        _odata.SetComplete(true);
                        _odata.SetError(false);
                    }
                }
            }

            return _odata._opr;
        }

        /// <summary>
        /// Mirrors DeleteNode for namespaces.
        /// </summary>
        public OperationResponse DeleteNameSpace()
        {
            ODataResponse _odata = new ODataResponse();
            JsonDataOperationsClass _jdata = new JsonDataOperationsClass();
            _odata.SetMessage("The namespace was not deleted");
            if (isActive)
            {
                string tempName = _tempName;
                string type = _type;
                NodeData data = _node;

                if (_node.route == "edit")
                {
                    ProfileDataClass _pdata = new ProfileDataClass();
                    if (_pdata.DeleteFileNamespace(data))
                    {
                        _odata.SetMessage("The namespace was deleted successfully");
                        _odata.SetComplete(true);
                        _odata.SetError(false);
                    }
                }
                else
                {
                    OperationResponse _opr = FindTempProfile();
                    if (_opr.isCompleted)
                    {
                        // Keeps every namespace whose id differs from nodeName, so all entries
                        // with that id are removed.
                        List<TType> _nodes = (_jdata.GetJSpaces(_opr.message)).namespaces;
                        List<TType> _newSpaces = new List<TType>();
                        foreach (TType item in _nodes)
                        {
                            if (item.id != _node.nodeName)
                            {
                                _newSpaces.Add(item);
                            }

                        }
                        TempSpacesList tnodeList = new TempSpacesList();
                        tnodeList.namespaces = _newSpaces;
                        // Try to delete temp_file
                        if (!_dhelper.DeleteFile("~/App_Data/json/temp_profiles/" + tempName + "_" + type + ".json"))
                        {
                            _odata.SetMessage("Can't delete " + type + "file with tempID: " + tempName);
                            return _odata._opr;
                        }

                        // Try to save empty temp file
                        if (!_dhelper.SaveTempFile(_jdata.GetStringNameSpaces(tnodeList), tempName + "_" + type))
                        {
                            _odata.SetMessage("Can't save " + type + "file with tempID: " + tempName);
                            return _odata._opr;
                        }

                        _odata.SetMessage("The namespace was deleted successfully");
                        _odata.SetComplete(true);
                        _odata.SetError(false);
                    }
                }
            }

            return _odata._opr;
        }

        /// <summary>
        /// Builds a list entry without checking isActive, so _node and its nodeName must be
        /// non-null. The id replaces spaces and colons with hyphens and lowercases the result:
        /// "Soap Env:Body" becomes "soap-env-body".
        /// </summary>
        public ProfileNodes AddNewNodeToList()
        {
            ProfileNodes _listNode = new ProfileNodes();
            _listNode.id = _node.nodeName.Replace(' ', '-').Replace(':', '-').ToLower();
            _listNode.keyName = _node.nodeName;
            _listNode.keyValue = _node.nodeValue;

            return _listNode;
        }   

        /// <summary>
        /// OpenFile returns an empty string for a missing file, so the response then keeps
        /// ODataResponse's failed defaults. Otherwise it is completed with the file's JSON as the
        /// message.
        /// </summary>
        public OperationResponse FindTempProfile()
        {
            ODataResponse _odata = new ODataResponse();

            string temp_file = _dhelper.OpenTempFile(_tempName, _type);
            if (!string.IsNullOrEmpty(temp_file))
            {
                _odata.SetMessage(temp_file);
                _odata.SetError(false);
                _odata.SetComplete(true);
            }

            return _odata._opr;
        }
    }    
}

/*
 * Base class for the collectors. Each call builds a DataRepository for the same path, reads the
 * whole JSON list, works on it in memory and, for changes, writes the whole list back. Items are
 * matched by reflection on a public int property named id. Only the name, folder and logger are
 * kept between calls, so every read sees the file as it currently is on disk.
 */
using StubCore.Plugins.DataOperations;
using StubCore.Plugins.Logging;
using StubCore.Plugins.Repositories;
using System.Collections.Generic;

namespace StubCore.Plugins.DataCollector
{
    public class FrontCollector
    {
        #region Fields
        private readonly string _name;
        private readonly string _folder;
        private readonly bool _isRootLevel;


        /// <summary>
        /// Public so that derived collectors log through this same instance.
        /// </summary>
        public readonly CollectorsLogger _logger = new CollectorsLogger();

        #endregion


        #region Constructors

        public FrontCollector(string sourceName, string folder, bool isRootLevel = false)
        {
            _name = sourceName;
            _folder = folder;
            _isRootLevel = isRootLevel;
        }
        #endregion

        public List<T> GetFiles<T>()
        {
            var list = new List<T>();
            var repository = new DataRepository(_name,_folder,_isRootLevel);
            var data = repository.Get();
            // An empty file, such as the ones FileManager creates, yields an empty list without
            // parsing, and that case is logged.
            if (!string.IsNullOrEmpty(data))
            {
                var _serializer = new JsonOperations();
                list = _serializer.GetDataObject<List<T>>(data);
            }
            else
            {
                _logger.ProfileListNotExists(_folder);
            }
            return list;
        }

        public T GetItem<T>(int id)
        {
            T _profile = default(T);
            var _list = GetFiles<T>();
            if (_list.Count > 0)
            {
                // T must expose a public int property named id; otherwise the reflection call or
                // the unboxing cast throws. When items exist but none matches, Find returns
                // default(T) and nothing is logged.
                _profile = _list.Find(item => (int)item.GetType().GetProperty("id").GetValue(item) == id);
            }
            else
            {
                _logger.ItemWasNotFound(_profile, id);
            }

            return _profile;
        }

        public bool SaveRow<T>(T input)
        {
            var _list = GetFiles<T>();
            // The item is appended exactly as given: no id is assigned and duplicates are not
            // checked.
            _list.Add(input);

            return UpdateListData(_list);
        }

        public bool UpdateRow<T>(T input)
        {
            var _wasUpdated = true;
            var _list = GetFiles<T>();
            var _itemFound = _list.Find(item => (int)item.GetType().GetProperty("id").GetValue(item) == (int)input.GetType().GetProperty("id").GetValue(input));
            if (_itemFound != null)
            {
                // Replacing the item at the same index keeps the order of the list on disk
                // unchanged.
                var _index = _list.IndexOf(_itemFound);
                _list.RemoveAt(_index);
                _list.Insert(_index, input);
                _wasUpdated = UpdateListData(_list);
            }
            else
            {
                _wasUpdated = false;
                _logger.UpdateObjectNotFound((int)input.GetType().GetProperty("id").GetValue(input),_folder);
            }
            return _wasUpdated;
        }

        public bool DeleteRow<T>(int id)
        {
            var _wasUpdated = false;
            var _list = GetFiles<T>();
            // RemoveAll drops every item with that id, so duplicates are removed together. Nothing
            // is written back when no item matched.
            var _count = _list.RemoveAll(item => (int)item.GetType().GetProperty("id").GetValue(item) == id);
            if (_count > 0)
            {
                _wasUpdated = UpdateListData(_list);
            }
            else
            {
                _logger.DeleteObjectNotFound(id,_folder);
            }
            return _wasUpdated;
        }

        public bool UpdateListData<T>(T list)
        {
            var _serializer = new JsonOperations();
            var repository = new DataRepository(_name,_folder,_isRootLevel);
            var _data = _serializer.GetJsonString<T>(list);
            return repository.UpdateProfileList(_data);
        }


    }
}

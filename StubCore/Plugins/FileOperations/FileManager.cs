/*
 * Makes sure the on-disk data layout exists. It creates the Data and Files folders under App_Data,
 * then one folder and one empty JSON file for each table entry, and logs any file that could not
 * be written.
 */
using System.Collections.Generic;

namespace StubCore.Plugins.FileOperations
{
    public class FileManager
    {
        #region Fields
        private readonly FileDataOperations _file;
        private readonly string _dataFolder = "Data";
        private readonly string _filesFolder = "Files";
        private readonly Logging.ContextLogger _logger = new Logging.ContextLogger();
        #endregion

        public FileManager()
        {
            _file = new FileDataOperations();
        }

        public bool ValidateDatabaseFiles(Dictionary<string, string> _folderPaths)
        {
            var _validate = ValidateRootFolders();

            if (_validate) {
                foreach (var _path in _folderPaths)
                {
                    // Example: the entry {"NodeValues", "node-values"} gives folder
                    // Data/NodeValues and file Data/NodeValues/node-values.json. Existing files
                    // are left untouched. When CreateDirectory returns false, the entry is skipped
                    // and the result is not changed.
                    var _folder = _dataFolder + "/" + _path.Key;
                    if (_file.CreateDirectory(_folder))
                    {
                        var _filePath = _folder + "/" + _path.Value + ".json";
                        if (!_file.FileExists(_filePath))
                        {
                            var _data = _file.SaveFile(_filePath, string.Empty);
                            if (!_data)
                            {
                                _validate = false;
                                _logger.FileWasntSaved(_filePath);
                            }
                        }
                    }
                }
            }
            return _validate;
        }

        public bool ValidateRootFolders() {
            var _validate = false;
            // The && stops early, so the Files folder is not attempted when Data fails.
            if (_file.CreateDirectory(_dataFolder) && _file.CreateDirectory(_filesFolder))
            {
                _validate = true;
            }
            return _validate;
        }

        

       
    }
}

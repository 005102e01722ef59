/*
 * Maps a collector's name and folder to one file path under App_Data/Data, then reads or
 * overwrites that file through FileDataOperations.
 */
using StubCore.Plugins.FileOperations;

namespace StubCore.Plugins.Repositories
{
    public class DataRepository
    {
        #region Configuration

        private readonly string _path;
        private readonly string _filesFolder = "Data";

        #endregion

        #region Constructors

        public DataRepository(string file,string folder, bool isRootLevel)
        {
            // Example: file "nodes.json" and folder "Nodes" give Data/Nodes/nodes.json, or
            // Data/nodes.json at root level.
            _path = isRootLevel ? string.Format("{0}/{1}",_filesFolder, file) : string.Format("{0}/{1}/{2}", _filesFolder, folder, file);
        }
        #endregion

        public string Get()
        {
            var _fileData = new FileDataOperations();
            return _fileData.GetFile(_path);
        }

        public bool UpdateProfileList(string input)
        {
            var _fileData = new FileDataOperations();
            // Replaces the whole file with input and returns false on any write failure.
            return _fileData.SaveFile(_path,input);
        }

    }
}

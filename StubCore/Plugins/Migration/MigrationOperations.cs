/*
 * Locates and reads a profiles list under App_Data/json. The file name is profiles plus the
 * configured data type as extension; the file is read through FileDataOperations and parsed with
 * JsonOperations.
 */
using StubCore.Entities;
using StubCore.Plugins.DataOperations;
using StubCore.Plugins.FileOperations;
using System.Collections.Generic;

namespace StubCore.Plugins.Migration
{
    public class MigrationOperations
    {
        #region Constructor
        private readonly string _folder = "json";
        private readonly string _file = "profiles";
        private readonly string _extension;
        private readonly string _filesFolder = "profileFiles";
        private readonly FileDataOperations _fileOperations;


        public MigrationOperations()
        {
            _fileOperations = new FileDataOperations();
            // Read once per instance, so with datatype json the file read is json/profiles.json.
            _extension = "."+Configuration.Configuration.DataType;
        }
        #endregion
        

        public List<JsonProfile> GetProfiles()
        {
            var jsonOperations = new JsonOperations();
            var data = _fileOperations.GetFile(_folder+"/"+_file+_extension);
            return jsonOperations.GetDataObject<List<JsonProfile>>(data);
        }

        public bool ScanFolders()
        {
            var result = false;
            // Checks only that the json folder exists; ScanFiles checks for the profiles file
            // itself.
            if(_fileOperations.DirectoryExists(_folder))
            {
                result=true;
            }
            return result;
        }

        public bool ScanFiles()
        {
            return _fileOperations.FileExists(_folder + "/" + _file + _extension);
        }


    }
}

/*
 * Reads the file records list through FrontCollector and filters it to one profile. It logs when
 * the list is empty or when the profile has no files, and returns an empty list in both cases.
 */
using System.Collections.Generic;
using System.Linq;

namespace StubCore.Plugins.DataCollector
{
    public class FilesCollector : FrontCollector
    {
        private readonly string sourceName;
        private readonly string filesFolder;

        public FilesCollector(string name, string folder) : base(name, folder)
        {
            this.sourceName = name;
            this.filesFolder = folder;
        }
        public List<Entities.File> GetFilesForProfile(int id)
        {
            var filesList = new List<Entities.File>();
            
            var list = GetFiles<Entities.File>();
            if (list.Count > 0)
            {
                filesList = list.Where(f => f.profileID == id).ToList(); 
                if (filesList.Count == 0) {
                    _logger.NoItemsFoundForProfile(id, filesFolder);
                }
            }
            else
            {
                _logger.ItemsListNotExists(filesFolder);
            }
            return filesList;
        }

        /// <summary>
        /// Counts through GetFilesForProfile, so the whole list is re-read and parsed and the same
        /// messages are logged. Returns 0 both for an empty list and for an unknown profile.
        /// </summary>
        public int GetFilesCount(int profileID) {
            var _filesList = GetFilesForProfile(profileID);
            return _filesList.Count;
        }
        
    }
}

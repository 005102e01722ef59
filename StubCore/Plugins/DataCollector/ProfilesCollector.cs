/*
 * Finds the highest profile id in the stored profiles list, returning 0 and logging when the list
 * is empty.
 */
using StubCore.Entities;
using System.Linq;
using MoreLinq;

namespace StubCore.Plugins.DataCollector
{
    public class ProfilesCollector : FrontCollector
    {
        private readonly string sourceName;
        private readonly string profilesFolder;

        public ProfilesCollector(string name, string folder) : base(name, folder)
        {
            this.sourceName = name;
            this.profilesFolder = folder;
        }

        public int GetLastID()
        {
            var index = 0;
            var _profilesList = GetFiles<ProfileItem>();
            if (_profilesList.Count > 0)
            {
                // MoreLinq's MaxBy yields every item that shares the maximum, so First picks one
                // of them. Example: ids 1, 4, 2 give 4.
                index = _profilesList.MaxBy(profile => profile.id).First().id;
            }
            else
            {
                _logger.IndexListZero();
            }
            return index;
        }
    }
}

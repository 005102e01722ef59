/*
 * Reads, writes and deletes the JSON and data files under App_Data. It maps app-relative paths
 * with HttpContext.Current.Server.MapPath, so it needs a current HTTP request. Paths are built by
 * concatenating references and names. SaveProfile, DeleteProfile, DeleteProfileDataFiles and
 * SaveFileWithoutContent check with IsInsideFolder that the mapped path stays under its base
 * folder before touching it. OpenFile, SaveFile and DeleteFile fall back to the profiles.json
 * index when no route is given, and exceptions from file writes and deletes are caught and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Web;
using System.IO;
using File = System.IO.File;
using StubCore.Entities;
using StubCore.Plugins.DataOperations;
using System.Security.Cryptography;

namespace StubCore.Plugins.Helpers
{
    public class DataHelper
    {
        private string profilesPath = "~/App_Data/json/profiles.json";

        public JsonProfilesList GetListOfProfiles()
        {
            // Create the object of json routines;
            JsonDataOperationsClass jsonObject = new JsonDataOperationsClass();

            return jsonObject.GetJProfilesList(OpenFile());
        }

        /// <summary>
        /// Returns a new list in the same order, with every entry whose id matches replaced by
        /// _newData and lastID copied. If no id matches, the result equals the input and nothing is
        /// added.
        /// </summary>
        public JsonProfilesList UpdateProfileList(JsonProfilesList list, JProfile _newData)
        {
            JsonProfilesList newList = new JsonProfilesList();
            newList.lastID = list.lastID;
            newList.profiles = new List<JProfile>();

            foreach(JProfile item in list.profiles)
            {
                if(item.id == _newData.id)
                {
                    newList.profiles.Add(_newData);
                }
                else
                {
                    newList.profiles.Add(item);
                }
            }

            return newList;
        }

        /// <summary>
        /// Refuses references that map outside the profiles folder. If any listed entry has the
        /// profile's id, the file at the profile's reference is deleted first; that result is not
        /// checked, and the write below overwrites in any case.
        /// </summary>
        public bool SaveProfile(List<JProfile> _list, JsonProfile _jprofile)
        {
            string route = "~/App_Data/json/profiles/" + _jprofile.reference + ".json";
            if (!IsInsideFolder(HttpContext.Current.Server.MapPath("~/App_Data/json/profiles/"), HttpContext.Current.Server.MapPath(route)))
            {
                return false;
            }

            foreach (JProfile item in _list)
            {
                if(item.id == _jprofile.id)
                {
                    DeleteProfile(_jprofile.reference);
                }
            }

            JsonDataOperationsClass jsonObject = new JsonDataOperationsClass();
            return SaveFile(jsonObject.GetStringProfileData(_jprofile), route);
        }

        /// <summary>
        /// Both paths are normalized and given exactly one trailing separator, so a sibling such as
        /// profiles2 does not pass as inside profiles, while the base folder itself does. A
        /// reference like "../x" resolves to App_Data/json/x.json and fails the prefix test. The
        /// comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string root = Path.GetFullPath(baseFolder).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public bool DeleteProfile(string reference)
        {
            string route = "~/App_Data/json/profiles/" + reference + ".json";
            if (!IsInsideFolder(HttpContext.Current.Server.MapPath("~/App_Data/json/profiles/"), HttpContext.Current.Server.MapPath(route)))
            {
                return false;
            }

            return DeleteFile(route);
        }

        public bool DeleteProfileDataFiles(string reference)
        {
            string dir = "~/App_Data/profileFiles/" + reference;
            string path = HttpContext.Current.Server.MapPath(dir);
            if (!IsInsideFolder(HttpContext.Current.Server.MapPath("~/App_Data/profileFiles/"), path))
            {
                return false;
            }

            // A data folder that does not exist counts as deleted.
            return !Directory.Exists(path) || DeleteDirectory(dir);
        }

        public JsonProfile GetProfileData(string reference)
        {
            JsonDataOperationsClass jsonObject = new JsonDataOperationsClass();

            return jsonObject.GetJProfile(OpenFile("~/App_Data/json/profiles/" + reference + ".json"));
        }

        public string OpenProfileDataFile(string _dir, string _fileName)
        {
            return OpenFile("~/App_Data/profileFiles/" + _dir + "/" + _fileName);
        }

        public string OpenTempFile(string tempID, string cntType)
        {
            return OpenFile("~/App_Data/json/temp_profiles/" + tempID + "_" + cntType + ".json");
        }

        public bool SaveTempFile(string content, string _fileName)
        {
            return SaveFile(content, "~/App_Data/json/temp_profiles/" + _fileName + ".json");
        }

        /// <summary>
        /// Scans the whole index, so with duplicate ids the last match's reference is used. Returns
        /// null when no entry matches or the matched reference is empty.
        /// </summary>
        public JsonProfile GetProfileData(int id)
        {
            string _reference = string.Empty;
            JsonProfilesList profiles = GetListOfProfiles();

            JsonDataOperationsClass jsonObject = new JsonDataOperationsClass();

            foreach (var item in profiles.profiles)
            {
                if (item.id == id)
                {
                    _reference = item.reference;
                }
            }

            if (!string.IsNullOrEmpty(_reference))
            {
                return jsonObject.GetJProfile(OpenFile("~/App_Data/json/profiles/" + _reference + ".json"));
            }
            else
            {
                return null;
            }


        }

        /// <summary>
        /// File.WriteAllText creates or overwrites the file; a missing folder or any other
        /// exception yields false.
        /// </summary>
        public bool SaveFile(string fileData, string route = null)
        {
            bool isReady = true;
            string _fullPath = HttpContext.Current.Server.MapPath(profilesPath);
            if (!string.IsNullOrEmpty(route))
            {
                _fullPath = HttpContext.Current.Server.MapPath(route);
            }

            try
            {
                File.WriteAllText(_fullPath, fileData);
            }
            catch (Exception)
            {
                isReady = false;
            }

            return isReady;
        }

        public bool SaveFileWithoutContent(Profile _profile)
        {
            bool isReady = true;

            // Saving runs only when the array is non-empty and its first element is non-null;
            // pFileData itself must not be null. Each file is stored under its bare file name, so
            // a client path like C:\in\a.xml is saved as a.xml. It returns false on the first
            // failure, and files saved before it stay in place.
            if (_profile.pFileData.Length != 0 && _profile.pFileData[0] != null)
            {
                foreach (var file in _profile.pFileData)
                {
                    string baseFolder = HttpContext.Current.Server.MapPath("~/App_Data/profileFiles/");
                    string folderPath = HttpContext.Current.Server.MapPath("~/App_Data/profileFiles/" + _profile.pref);
                    var path = Path.Combine(folderPath, Path.GetFileName(file.FileName));

                    if (!IsInsideFolder(baseFolder, folderPath) || !IsInsideFolder(folderPath, path))
                    {
                        return false;
                    }

                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    try
                    {
                        file.SaveAs(path);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }

            return isReady;
        }

        /// <summary>
        /// A file that does not exist counts as deleted; only an exception from File.Delete gives
        /// false.
        /// </summary>
        public bool DeleteFile(string route = null)
        {
            bool isReady = true;
            string _fullPath = HttpContext.Current.Server.MapPath(profilesPath);
            if (!string.IsNullOrEmpty(route))
            {
                _fullPath = HttpContext.Current.Server.MapPath(route);

            }

            if (File.Exists(_fullPath))
            {
                try
                {
                    File.Delete(_fullPath);
                }
                catch (Exception)
                {
                    isReady = false;
                }

            }

            return isReady;
        }

        /// <summary>
        /// Deletes recursively; a missing folder or any other exception gives false.
        /// </summary>
        public bool DeleteDirectory(string dir)
        {
            bool isReady = true;
            try
            {
                Directory.Delete(HttpContext.Current.Server.MapPath(dir), true);
            }
            catch (Exception)
            {
                isReady = false;
            }
            
            return isReady;
        }

        public string OpenFile(string route = null)
        {
            string contents = string.Empty;

            string _fullPath = HttpContext.Current.Server.MapPath(profilesPath);
            if (!string.IsNullOrEmpty(route))
            { 
                _fullPath = HttpContext.Current.Server.MapPath(route);

            }

            
            // A missing file yields an empty string; an existing one is read through
            // WebClient.DownloadString on the mapped local path.
            if (File.Exists(_fullPath))
            {
                using (WebClient client = new WebClient())
                    contents = client.DownloadString(_fullPath);
            }

            return contents;
        }

        /// <summary>
        /// Returns the MD5 of the current local time's default string form as 32 uppercase hex
        /// characters. That form has no fractions of a second, so calls within the same second
        /// return the same value.
        /// </summary>
        public string CreateHash()
        {
            MD5 hash = MD5.Create();
            byte[] valueBytes = Encoding.ASCII.GetBytes(DateTime.Now.ToString());
            byte[] newHash = hash.ComputeHash(valueBytes);
            hash.Dispose();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < newHash.Length; i++)
            {
                sb.Append(newHash[i].ToString("X2"));
            }

            return sb.ToString();
        }
    }
}

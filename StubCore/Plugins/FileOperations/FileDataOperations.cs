/*
 * Wraps file and directory work under the web app's App_Data folder. Every method maps its
 * relative path with the current request's Server.MapPath, so calls need an active HTTP request.
 * Saving, deleting and creating a directory catch exceptions and return false, while the exists
 * checks and GetFile let exceptions through.
 */
using System;
using System.IO;
using System.Net;
using System.Web;

namespace StubCore.Plugins.FileOperations
{
    public class FileDataOperations
    {
        #region Fields

        /// <summary>
        /// Virtual root put in front of every path, so "Data/Profiles" maps to
        /// App_Data/Data/Profiles.
        /// </summary>
        private readonly string _root = "~/App_Data/";

        #endregion

        #region Check functions

        public bool FileExists(string path)
        {
            var _fileExist = false;
            var _path = HttpContext.Current.Server.MapPath(_root + path);

            if (File.Exists(_path))
                _fileExist = true;

            return _fileExist;
        }
        #endregion

        #region CRUD

        public string GetFile(string path)
        {
            var _file = string.Empty;
            var _path = HttpContext.Current.Server.MapPath(_root + path);

            // A missing file yields an empty string, which FrontCollector treats as an empty list.
            // An existing file is read with WebClient.DownloadString on the mapped path.
            if (File.Exists(_path))
            {
                using (var _client = new WebClient())
                    return _client.DownloadString(_path);
            }
            return _file;
        }

        public bool SaveFile(string path, string input)
        {
            var _result = true;
            var _path = HttpContext.Current.Server.MapPath(_root + path);

            try
            {
                // WriteAllText creates or overwrites the file but does not create its directory,
                // so a missing folder ends in false.
                File.WriteAllText(_path, input);
            }
            catch (Exception)
            {
                _result = false;
            }
            return _result;
        }

        public bool DeleteFile(string path)
        {
            var _result = true;
            var _path = HttpContext.Current.Server.MapPath(_root + path);

            // A file that does not exist counts as deleted, and the method returns true.
            if (File.Exists(_path))
            {
                try
                {
                    File.Delete(_path);
                }
                catch (Exception)
                {
                    _result = false;
                }
            }
            return _result;
        }

        public bool CreateDirectory(string path)
        {
            
            var _result = true;

            try
            {
                var _path = HttpContext.Current.Server.MapPath(_root + path);
                if (!Directory.Exists(_path))
                {
                    Directory.CreateDirectory(_path);
                }
            }
            catch (Exception)
            {
                _result = false;
            }
            return _result;
        }

        public bool DirectoryExists(string path)
        {
            var _path = HttpContext.Current.Server.MapPath(_root + path);
            return Directory.Exists(_path);
        }

        public bool DeleteDirectory(string path)
        {
            var _result = true;

            try
            {
                var _path = HttpContext.Current.Server.MapPath(_root + path);
                // Deletes recursively; a missing directory throws, so the method returns false.
                Directory.Delete(_path, true);
            }
            catch (Exception)
            {
                _result = false;
            }
            return _result;
        }
        #endregion

    }
}

/*
 * Builds a disposable ASP.NET-like site in a temporary folder so that code relying on HttpContext
 * and Web.config can run inside tests. The constructor copies the Site folder from the test
 * output, sets the app domain data that System.Web reads, and installs an HttpContext whose worker
 * maps virtual paths onto the copy. Helpers write files under App_Data, and Dispose clears the
 * context and deletes the folder. Test parallelization is turned off because HttpContext.Current
 * and the domain data are shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using StubCore.Entities;
using File = System.IO.File;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebService.Tests
{
    /// <summary>
    /// A temporary copy of the site's Web.config and App_Data, mapped through HttpContext.Current as under ASP.NET.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        /// <summary>
        /// A random folder name under the temp path, so each site gets its own copy.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TestSite()
        {
            var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Site");
            foreach (var file in Directory.GetFiles(site, "*", SearchOption.AllDirectories))
            {
                // Substring removes the Site prefix and its separator. For example,
                // Site/App_Data/x.json becomes Root/App_Data/x.json, and the missing parent
                // folders are created before the copy.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, file.Substring(site.Length + 1))));
                File.Copy(file, Path.Combine(Root, file.Substring(site.Length + 1)));
            }
            // These domain data keys give System.Web the application's virtual path "/" and its
            // physical root.
            Thread.GetDomain().SetData(".appVPath", "/");
            Thread.GetDomain().SetData(".appPath", Root);
            // Mono's mark of a hosted application: the configuration is then read from Root/Web.config.
            Thread.GetDomain().SetData(".:!MonoAspNetHostedApp!:.", "yes");
            // Must come after the domain data is set, since the context is built from this worker.
            HttpContext.Current = new HttpContext(new Worker(Root));
        }

        public string PathOf(string file)
        {
            return Path.Combine(Root, "App_Data", file);
        }

        public void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(file)));
            File.WriteAllText(PathOf(file), text);
        }

        /// <summary>
        /// Saves the profile with its response files, given as name and content.
        /// </summary>
        public void Profile(JsonProfile profile, params (string name, string content)[] files)
        {
            // The saved profile lists the file names, in the same order as the files written
            // below.
            profile.profileFiles = files.Select(file => file.name).ToList();
            Write("json/profiles/" + profile.reference + ".json", new JavaScriptSerializer().Serialize(profile));
            foreach (var file in files)
                Write("profileFiles/" + profile.reference + "/" + file.name, file.content);
        }

        public void Dispose()
        {
            // The context is cleared before the files are deleted, so no later code maps paths
            // into a removed folder.
            HttpContext.Current = null;
            Directory.Delete(Root, true);
        }

        private class Worker : SimpleWorkerRequest
        {
            private readonly string _root;

            /// <summary>
            /// The page is "default.aspx" with an empty query string, and any output goes to a
            /// StringWriter that is thrown away.
            /// </summary>
            public Worker(string root) : base("default.aspx", "", new StringWriter())
            {
                _root = root;
            }

            public override string MapPath(string virtualPath)
            {
                // Strips every leading '~' and '/', so "~/App_Data/x" maps to Root/App_Data/x
                // instead of being treated as an absolute path.
                return Path.Combine(_root, virtualPath.TrimStart('~', '/'));
            }
        }
    }
}

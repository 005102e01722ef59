using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebService.Tests
{
    /// <summary>
    /// A temporary site folder with App_Data, mapped through HttpContext.Current as under ASP.NET.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TestSite()
        {
            Directory.CreateDirectory(Path.Combine(Root, "App_Data/json/profiles"));
            Directory.CreateDirectory(Path.Combine(Root, "App_Data/json/temp_profiles"));
            Thread.GetDomain().SetData(".appVPath", "/");
            Thread.GetDomain().SetData(".appPath", Root);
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

        public void Dispose()
        {
            HttpContext.Current = null;
            Directory.Delete(Root, true);
        }

        private class Worker : SimpleWorkerRequest
        {
            private readonly string _root;

            public Worker(string root) : base("default.aspx", "", new StringWriter())
            {
                _root = root;
            }

            public override string MapPath(string virtualPath)
            {
                return Path.Combine(_root, virtualPath.TrimStart('~', '/'));
            }
        }
    }
}

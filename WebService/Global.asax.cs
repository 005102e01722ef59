/*
 * Starts the web service: AppHost registers the services it finds in QueryService's assembly, then
 * the database folders named in the configuration are checked, and a logger records it when files
 * or folders were not created.
 */
using System;
using System.Web;
using ServiceStack;
using StubCore.Plugins.FileOperations;
using StubCore.Plugins.Logging;
using WebService.ServiceInterface;

namespace WebService
{
    public class AppHost : AppHostBase
    {
        public AppHost() : base("Stub web service", typeof(QueryService).Assembly)
        {
        }
    }

    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            new AppHost().Init();

            if (!new FileManager().ValidateDatabaseFiles(StubCore.Configuration.Configuration.DatabaseFolders))
                new ContextLogger().FilesAndFoldersNoCreated();
        }
    }
}

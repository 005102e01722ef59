/*
 * Tests four core helpers against files laid out by a TestSite: the migration reader of the old
 * profile list, the settings and data-set names read from the site's configuration, the profile
 * route handler that redirects, and the fixed option lists. TestSite is disposed by each using
 * block, so every test starts from its own site; the option-list test needs no site.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;
using StubCore.Configuration;
using StubCore.Plugins.DataCollector;
using StubCore.Plugins.Migration;
using StubCore.Plugins.Routing;
using Xunit;
using File = System.IO.File;

namespace WebService.Tests
{
    /// <summary>
    /// Jobs 9 to 12: the old profile list, the settings, the profile route handler, the option lists.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void MigrationReadsTheOldProfileListAndTellsWhenItIsMissing()
        {
            using (var site = new TestSite())
            {
                // The old list is a bare JSON array of profiles. It is written before
                // MigrationOperations is created.
                site.Write("json/profiles.json", "[{\"id\":3,\"reference\":\"shop\",\"xmlNodes\":[\"File\"]}]");
                var migration = new MigrationOperations();

                // With the file present, both scans pass and GetProfiles yields the one entry.
                Assert.True(migration.ScanFolders());
                Assert.True(migration.ScanFiles());
                Assert.Equal("shop", migration.GetProfiles().Single().reference);

                // Once the file is gone, the folder scan still passes, but the file scan fails and
                // GetProfiles gives null rather than an empty list.
                File.Delete(site.PathOf("json/profiles.json"));
                Assert.True(migration.ScanFolders());
                Assert.False(migration.ScanFiles());
                Assert.Null(migration.GetProfiles());
            }
        }

        [Fact]
        public void SettingsAndDataSetNamesComeFromTheSitesConfig()
        {
            using (var site = new TestSite())
            {
                // These values come from the TestSite's configuration, not from code defaults.
                Assert.Equal("Stub web service", Configuration.SystemTitle);
                Assert.Equal("1.0", Configuration.SystemVersion);
                Assert.Equal("Answers the response files stored for a profile", Configuration.SystemDescription);
                Assert.Equal("json", Configuration.DataType);

                Assert.Equal("NodeValues", ConfigManager.GetConfig("NodeValues").folder);
                Assert.Equal("node-values.json", ConfigManager.GetConfig("NodeValues").file);
                Assert.Equal("request-type.json", ConfigManager.GetOptions("RequestType").file);
                // An unknown name throws instead of returning null, so callers must pass a
                // configured name.
                Assert.Throws<KeyNotFoundException>(() => ConfigManager.GetConfig("Unknown"));
            }
        }

        [Fact]
        public void ProfileRoutingRedirectsPermanentlyToControllerActionAndReference()
        {
            using (var site = new TestSite())
            {
                var route = new RouteData();
                route.Values["controller"] = "Profile";
                route.Values["action"] = "Edit";
                route.Values["reference"] = "7";
                // The context wraps HttpContext.Current, so the handler writes to the same
                // Response that the asserts read.
                var context = new RequestContext(new HttpContextWrapper(HttpContext.Current), route);
                // The expected reference comes from RoutingOperations for "7" rather than being
                // hard-coded, so the test holds whatever mapping that method applies.
                var reference = new RoutingOperations().GetProfileReference("7");

                ((IRouteHandler)new ProfileRouting()).GetHttpHandler(context).ProcessRequest(HttpContext.Current);

                // The answer is a permanent redirect to controller/action/reference, and the
                // route's reference value is replaced by the mapped one.
                Assert.Equal(301, HttpContext.Current.Response.StatusCode);
                Assert.Equal("/Profile/Edit/" + reference, HttpContext.Current.Response.Headers["Location"]);
                Assert.Equal(reference, route.Values["reference"]);
            }
        }

        [Fact]
        public void OptionListsHoldTheTransportAndQueryTypes()
        {
            // Assert.Equal compares sequences in order, so the order of the options is part of
            // what is tested.
            Assert.Equal(new[] { "application/json", "application/xml", "text/xml", "application/soap+xml" },
                DataCollectorClass.GetTransportTypeOptions().Select(option => option.id));
            Assert.Equal(new[] { "query", "flexquery" }, DataCollectorClass.GetQueryTypeOptions().Select(option => option.id));
        }
    }
}

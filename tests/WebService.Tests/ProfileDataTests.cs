/*
 * Tests saving and deleting profiles and editing their nodes and namespaces, using files under a
 * TestSite. Edits that carry a tempID go to temp files in json/temp_profiles. Merge folds those
 * edits and the saved profile into a Profile's lists before SaveProfileData is called. A save
 * writes json/profiles/<reference>.json, updates the list in json/profiles.json, saves uploads
 * under profileFiles/<reference> and removes the temp files. Edits on the "edit" route with a
 * reference change the saved profile directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using StubCore.Entities;
using StubCore.Plugins.DataOperations;
using StubCore.Plugins.Helpers;
using Xunit;
using File = System.IO.File;

namespace WebService.Tests
{
    /// <summary>
    /// Jobs 5 to 7: saving and deleting a profile, and editing its nodes and namespaces.
    /// </summary>
    public class ProfileDataTests
    {
        /// <summary>
        /// A fake upload whose SaveAs writes "&lt;name /&gt;" with ".xml" stripped, so
        /// "invoice.xml" is stored as "&lt;invoice /&gt;", as checked after the save.
        /// </summary>
        private class Upload : HttpPostedFileBase
        {
            private readonly string _name;

            public Upload(string name)
            {
                _name = name;
            }

            public override string FileName { get { return _name; } }

            public override void SaveAs(string filename)
            {
                File.WriteAllText(filename, "<" + _name.Replace(".xml", "") + " />");
            }
        }

        /// <summary>
        /// Reads back the profile JSON stored for a reference.
        /// </summary>
        private static JsonProfile Saved(string reference)
        {
            return new DataHelper().GetProfileData(reference);
        }

        /// <summary>
        /// As the profile editor does before a save: the request's lists merged with the saved
        /// profile and the edit session.
        /// </summary>
        private static void Merge(Profile profile)
        {
            // Nodes, namespaces and files are each replaced by the merge of the lists already on
            // the profile with the edit session keyed by tempID.
            var merge = new TempFilesOperations(profile.tempID);
            profile.pXmlNodesList = merge.GetNodeTempData(profile);
            profile.pNameSpaces = merge.GetNameSpaceTempData(profile);
            profile.pFiles = merge.GetProfileFiles(profile);
        }

        /// <summary>
        /// For node or namespace edits: an add returns its bool as it is, and a delete returns the
        /// isCompleted of its response.
        /// </summary>
        private static bool Edit(NodeData node, string type, bool add)
        {
            var edit = new TempDataOperations(node, type);
            if (type == "node")
                return add ? edit.AddNewNode() : edit.DeleteNode().isCompleted;
            return add ? edit.AddNewNameSpace() : edit.DeleteNameSpace().isCompleted;
        }

        [Fact]
        public void SaveMergesTheRequestTheSavedProfileAndTheEditSession()
        {
            using (var site = new TestSite())
            {
                // A fresh hash as tempID keys this test's temp files.
                var tempID = new DataHelper().CreateHash();
                // The session gets node File, then namespace ns1, then namespace o.
                Edit(new NodeData { tempID = tempID, nodeName = "File" }, "node", true);
                Edit(new NodeData { tempID = tempID, nodeName = "ns1", nodeValue = "urn:one" }, "namespace", true);
                Edit(new NodeData { tempID = tempID, nodeName = "o", nodeValue = "urn:orders" }, "namespace", true);
                // The new profile takes the list's current lastID as its pid; after the save,
                // lastID is 1.
                var profile = new Profile
                {
                    pid = new DataHelper().GetListOfProfiles().lastID, tempID = tempID, pref = "shop", pname = "Shop", ptransport = "xml",
                    pXmlNodesList = new List<string> { "Id" },
                    pNameSpaces = new List<TType> { new TType { id = "ns10", value = "urn:ten" } },
                    pFiles = new List<string>(),
                    pFileData = new HttpPostedFileBase[] { new Upload("order.xml"), new Upload("invoice.xml") }
                };
                Merge(profile);

                var result = new ProfileDataClass().SaveProfileData(profile, true);

                Assert.True(result.isCompleted && !result.isError, result.message);
                var list = new DataHelper().GetListOfProfiles();
                Assert.Equal(1, list.lastID);
                Assert.Equal("shop", list.profiles.Single().reference);
                // The request's "Id" comes first, then the session's "File".
                Assert.Equal(new[] { "Id", "File" }, Saved("shop").xmlNodes);
                // The request's ns10 comes first, then the session's namespaces, newest first: o
                // was added after ns1.
                Assert.Equal(new[] { "ns10", "o", "ns1" }, Saved("shop").nameSpaces.Select(space => space.id));
                // File names follow the upload order.
                Assert.Equal(new[] { "order.xml", "invoice.xml" }, Saved("shop").profileFiles);
                Assert.Equal("<invoice />", File.ReadAllText(site.PathOf("profileFiles/shop/invoice.xml")));
                // The save removes every temp file that starts with the tempID.
                Assert.Empty(Directory.GetFiles(site.PathOf("json/temp_profiles"), tempID + "*"));

                // A second save of "shop" with pid 0, no tempID, empty lists and a single null
                // upload.
                var again = new Profile
                {
                    pid = 0, pref = "shop", pname = "Shop 2", pXmlNodesList = new List<string>(), pNameSpaces = new List<TType>(),
                    pFiles = new List<string>(), pFileData = new HttpPostedFileBase[] { null }
                };
                Merge(again);
                // The second argument is false this time, unlike the first save's true.
                Assert.True(new ProfileDataClass().SaveProfileData(again, false).isCompleted);

                // The list still holds one entry, now renamed; the nodes and files stay as saved,
                // because Merge took them from the stored profile.
                Assert.Equal("Shop 2", new DataHelper().GetListOfProfiles().profiles.Single().name);
                Assert.Equal(new[] { "Id", "File" }, Saved("shop").xmlNodes);
                Assert.Equal(new[] { "order.xml", "invoice.xml" }, Saved("shop").profileFiles);
            }
        }

        [Fact]
        public void DeleteRemovesTheListEntryTheProfileFileAndItsResponseFiles()
        {
            using (var site = new TestSite())
            {
                // A list of two profiles with lastID 2; only shop gets a profile file and a
                // response file.
                site.Write("json/profiles.json", "{\"lastID\":2,\"profiles\":[{\"id\":0,\"reference\":\"shop\"},{\"id\":1,\"reference\":\"api\"}]}");
                site.Profile(new JsonProfile { reference = "shop" }, ("order.xml", "<order />"));

                var result = new ProfileDataClass().DeleteProfile("shop");

                Assert.True(result.isCompleted && !result.isError, result.message);
                // The shop entry, its profile file and its folder of response files are all gone,
                // while api stays.
                Assert.Equal("api", new DataHelper().GetListOfProfiles().profiles.Single().reference);
                Assert.False(File.Exists(site.PathOf("json/profiles/shop.json")));
                Assert.False(Directory.Exists(site.PathOf("profileFiles/shop")));

                // api gets a profile file with no response files before it is deleted.
                site.Profile(new JsonProfile { reference = "api" });
                result = new ProfileDataClass().DeleteProfile("api");
                Assert.True(result.isCompleted && !result.isError, result.message);
                // Deleting the last entry leaves an empty profiles list.
                Assert.Empty(new DataHelper().GetListOfProfiles().profiles);
            }
        }

        [Fact]
        public void SaveReportsAFailureWhenTheProfileCannotBeSaved()
        {
            using (var site = new TestSite())
            {
                // pFileData is left null.
                var profile = new Profile
                {
                    pref = "shop", pname = "Shop", pXmlNodesList = new List<string>(), pNameSpaces = new List<TType>(), pFiles = new List<string>()
                };

                // The null pFileData makes the save throw. The exception is caught and reported as
                // an error whose message starts with "Can't save the profile: " followed by the
                // exception's text.
                var thrown = new ProfileDataClass().SaveProfileData(profile, true);
                Assert.False(thrown.isCompleted);
                Assert.True(thrown.isError);
                Assert.StartsWith("Can't save the profile: Object reference not set to an instance of an object", thrown.message);

                // With the profiles folder removed, the profile file cannot be written. pFileData
                // now holds one null, so the failure comes from the write rather than from the
                // null, and the message names pid 0.
                Directory.Delete(site.PathOf("json/profiles"), true);
                profile.pFileData = new HttpPostedFileBase[] { null };
                var failed = new ProfileDataClass().SaveProfileData(profile, true);
                Assert.False(failed.isCompleted);
                Assert.True(failed.isError);
                Assert.Equal("Can't save profile file with ID: 0", failed.message);
            }
        }

        [Fact]
        public void NodesAndNamespacesAreAddedToAndDeletedFromTheEditSession()
        {
            using (var site = new TestSite())
            {
                // Adding File a second time still reports success.
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "File" }, "node", true));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "Id" }, "node", true));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "File" }, "node", true));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "o", nodeValue = "urn:orders" }, "namespace", true));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "p", nodeValue = "urn:people" }, "namespace", true));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "p2", nodeValue = "urn:people2" }, "namespace", true));
                // Deleting Id and o leaves the nodes as File alone, so the duplicate add did not
                // add a second File, and the namespaces as p2 then p, newest first.
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "Id" }, "node", false));
                Assert.True(Edit(new NodeData { tempID = "t", nodeName = "o" }, "namespace", false));

                var json = new JsonDataOperationsClass();
                // FindTempProfile's message carries the temp file's JSON that GetJNodes reads. The
                // lookup here uses tempID "t".
                Assert.Equal(new[] { "File" }, json.GetJNodes(new TempDataOperations(new NodeData { tempID = "t", nodeName = "x" }, "node").FindTempProfile().message).nodes);
                Assert.Equal(new[] { "p2", "p" }, json.GetJSpaces(new DataHelper().OpenTempFile("t", "namespace")).namespaces.Select(space => space.id));
            }
        }

        [Fact]
        public void DeleteOnTheEditRouteChangesTheSavedProfile()
        {
            using (var site = new TestSite())
            {
                // A saved shop profile with nodes File and Id and namespaces o and p.
                site.Write("json/profiles.json", "{\"lastID\":1,\"profiles\":[{\"id\":0,\"reference\":\"shop\"}]}");
                site.Profile(new JsonProfile
                {
                    reference = "shop",
                    xmlNodes = new List<string> { "File", "Id" },
                    nameSpaces = new List<TType> { new TType { id = "o", value = "urn:orders" }, new TType { id = "p", value = "urn:people" } }
                });

                // With route "edit" and a reference and no tempID, each delete changes the stored
                // profile.
                Assert.True(Edit(new NodeData { nodeName = "Id", route = "edit", reference = "shop" }, "node", false));
                Assert.True(Edit(new NodeData { nodeName = "o", route = "edit", reference = "shop" }, "namespace", false));

                Assert.Equal(new[] { "File" }, Saved("shop").xmlNodes);
                Assert.Equal("p", Saved("shop").nameSpaces.Single().id);
            }
        }

        [Fact]
        public void NodeDataWithoutNodeNameChangesNothing()
        {
            using (var site = new TestSite())
            {
                // Without a nodeName, both adds return false and the delete reports its failure
                // message.
                Assert.False(Edit(new NodeData { tempID = "t" }, "node", true));
                Assert.False(Edit(new NodeData { tempID = "t" }, "namespace", true));
                Assert.Equal("The node was not deleted", new TempDataOperations(new NodeData { tempID = "t" }, "node").DeleteNode().message);
                // No file starting with "t_" was left in the temp folder, so nothing was written.
                Assert.Empty(Directory.GetFiles(site.PathOf("json/temp_profiles"), "t_*"));
            }
        }

        [Fact]
        public void NodeToListIdIsTheNameLowercasedWithDashes()
        {
            // The id is the name lowercased, with the space and the colon turned into dashes:
            // "Order Rq:File" gives "order-rq-file". keyName keeps the name as given. No TestSite
            // is needed.
            var node = new TempDataOperations(new NodeData { nodeName = "Order Rq:File", nodeValue = "x" }, "node").AddNewNodeToList();

            Assert.Equal("order-rq-file", node.id);
            Assert.Equal("Order Rq:File", node.keyName);
        }
    }
}

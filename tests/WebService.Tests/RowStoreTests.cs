/*
 * Tests the JSON-backed row store on a fresh temporary site for each test. Each test first runs
 * FileManager.ValidateDatabaseFiles to lay out the Data folders and files, then builds collectors
 * from their configuration entries and checks their results and what ends up on disk. The tests
 * cover save, get, update and delete, the filters and counts, the last ID, the
 * ReferenceCollector's location and the log messages written when lookups find nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog.Config;
using NLog.Targets;
using StubCore.Configuration;
using StubCore.Entities;
using StubCore.Plugins.DataCollector;
using StubCore.Plugins.FileOperations;
using Xunit;
using File = System.IO.File;

namespace WebService.Tests
{
    /// <summary>
    /// Job 8: the row store under App_Data/Data and its collectors.
    /// </summary>
    public class RowStoreTests
    {
        /// <summary>
        /// Looks up the configuration entry for the key and passes its file and folder to T's
        /// constructor by reflection. T needs a constructor that takes those two values, or
        /// CreateInstance throws at runtime.
        /// </summary>
        private static T Collector<T>(string key)
        {
            var set = ConfigManager.GetConfig(key);
            return (T)System.Activator.CreateInstance(typeof(T), set.file, set.folder);
        }

        [Fact]
        public void FileManagerLaysOutAFolderAndAnEmptyFileForEachDataSet()
        {
            using (var site = new TestSite())
            {
                // This must run before any collector is used, because it creates the Files folder
                // and each data set's folder and JSON file.
                Assert.True(new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders));

                Assert.True(Directory.Exists(site.PathOf("Files")));
                // A new data file starts with no text at all, not with an empty JSON array.
                Assert.Equal("", File.ReadAllText(site.PathOf("Data/NodeValues/node-values.json")));
                // Exactly one JSON file is expected under Data for each entry in DatabaseFolders.
                Assert.Equal(Configuration.DatabaseFolders.Count, Directory.GetFiles(site.PathOf("Data"), "*.json", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void ACollectorSavesGetsUpdatesAndDeletesRows()
        {
            using (var site = new TestSite())
            {
                new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders);
                var nodes = Collector<NodesCollector>("Nodes");

                Assert.True(nodes.SaveRow(new Node { id = 1, profileID = 5, value = "File" }));
                Assert.True(nodes.SaveRow(new Node { id = 2, profileID = 6, value = "Id" }));
                // Updating replaces the stored row that has the same id, so afterwards GetItem(1)
                // returns the new value.
                Assert.True(nodes.UpdateRow(new Node { id = 1, profileID = 5, value = "Order" }));
                Assert.Equal("Order", nodes.GetItem<Node>(1).value);
                Assert.True(nodes.DeleteRow<Node>(2));

                // After row 2 is deleted, only row 1 remains.
                Assert.Equal(new[] { 1 }, nodes.GetFiles<Node>().Select(node => node.id));
                // Reads the file on disk to show that the update was written out as compact JSON
                // with no spaces around the colon.
                Assert.Contains("\"value\":\"Order\"", File.ReadAllText(site.PathOf("Data/Nodes/nodes.json")));
                // An update or delete of a missing id returns false and does not insert anything,
                // and GetItem returns null instead of throwing.
                Assert.False(nodes.UpdateRow(new Node { id = 9 }));
                Assert.False(nodes.DeleteRow<Node>(9));
                Assert.Null(nodes.GetItem<Node>(9));
            }
        }

        [Fact]
        public void CollectorsFilterAndCountByProfileFileOrNode()
        {
            using (var site = new TestSite())
            {
                new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders);
                var nodes = Collector<NodesCollector>("Nodes");
                var files = Collector<FilesCollector>("Files");
                var values = Collector<NodeValuesCollector>("NodeValues");
                var spaces = Collector<NamespaceCollector>("NameSpaces");
                nodes.SaveRow(new Node { id = 1, profileID = 5 });
                nodes.SaveRow(new Node { id = 2, profileID = 5 });
                nodes.SaveRow(new Node { id = 3, profileID = 6 });
                files.SaveRow(new StubCore.Entities.File { id = 1, profileID = 6 });
                spaces.SaveRow(new Namespace { id = 1, profileID = 5, tag = "o" });
                values.SaveRow(new NodeValue { id = 1, nodeID = 1, fileID = 1 });
                values.SaveRow(new NodeValue { id = 2, nodeID = 2, fileID = 1 });
                // The node value with id 3 points to a fileID that no saved file has; saving it
                // still succeeds.
                values.SaveRow(new NodeValue { id = 3, nodeID = 3, fileID = 2 });

                // Profile 5 has nodes 1 and 2, so the count is 2; a profile with no nodes counts
                // 0.
                Assert.Equal(2, nodes.GetNodesCount(5));
                Assert.Equal(0, nodes.GetNodesCount(7));
                Assert.Equal(1, files.GetFilesCount(6));
                Assert.Equal("o", spaces.GetNamespacesForProfile(5).Single().tag);
                Assert.Equal(new[] { 1, 2 }, values.GetValuesFile(1).Select(value => value.id));
                Assert.Equal(3, values.GetValuesNode(3).Single().id);
                // The list {1, 3} returns values 1 and 3, not 1 and 2, so GetAllValues does not
                // filter by fileID. An empty list returns nothing, not every row.
                Assert.Equal(new[] { 1, 3 }, values.GetAllValues(new List<int> { 1, 3 }).Select(value => value.id));
                Assert.Empty(values.GetAllValues(new List<int>()));
            }
        }

        [Fact]
        public void LastIdIsTheLargestIdAndZeroForAnEmptyStore()
        {
            using (var site = new TestSite())
            {
                new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders);
                var profiles = Collector<ProfilesCollector>("Profiles");
                // An empty store reports 0.
                Assert.Equal(0, profiles.GetLastID());

                profiles.SaveRow(new ProfileItem { id = 1 });
                profiles.SaveRow(new ProfileItem { id = 4 });
                profiles.SaveRow(new ProfileItem { id = 2 });

                // The IDs were saved as 1, 4, 2, so the result is the largest ID (4), not the ID
                // saved last (2).
                Assert.Equal(4, profiles.GetLastID());
            }
        }

        [Fact]
        public void ReferenceCollectorsFileSitsInDataItself()
        {
            using (var site = new TestSite())
            {
                new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders);

                // Built directly with a file name and folder, unlike the collectors made through
                // configuration.
                Assert.True(new ReferenceCollector("references.json", "References").SaveRow(new Option { key = 1, value = "a" }));

                // The file is placed directly in Data, not in a Data/References subfolder.
                Assert.True(File.Exists(site.PathOf("Data/references.json")));
                // A second, separate instance reads the row back, which shows it was written to
                // disk.
                Assert.Equal("a", new ReferenceCollector("references.json", "References").GetFiles<Option>().Single().value);
            }
        }

        [Fact]
        public void WhatFindsNothingIsLogged()
        {
            using (var site = new TestSite())
            {
                // Keeps only the message text, so each entry in Logs can be compared as a plain
                // string.
                var memory = new MemoryTarget { Layout = "${message}" };
                var config = new LoggingConfiguration();
                config.AddRuleForAllLevels(memory);
                // Logging is set up before validation and the lookups, so every message from them
                // is captured.
                NLog.LogManager.Configuration = config;
                new FileManager().ValidateDatabaseFiles(Configuration.DatabaseFolders);

                Collector<NodesCollector>("Nodes").GetItem<Node>(3);
                Collector<NodesCollector>("Nodes").DeleteRow<Node>(3);

                // The configuration is cleared before the asserts, so that a failing assert does
                // not leave this in-memory target active for later tests.
                NLog.LogManager.Configuration = null;
                // Each call on the empty store first logs the empty-list message. GetItem then
                // logs its not-found message, and DeleteRow logs its cannot-delete message, in
                // this order.
                Assert.Equal(new[]
                {
                    "[NodesCollector] The list of items is empty or not exists",
                    "[FrontCollector - GetItem: StubCore.Entities.Node] The StubCore.Entities.Node with ID: 3 was not found",
                    "[NodesCollector] The list of items is empty or not exists",
                    "[NodesCollector] Cannot delete item with ID: 3 not found."
                }, memory.Logs);
            }
        }
    }
}

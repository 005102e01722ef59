/*
 * Filters the nodes list, read through FrontCollector, to one profile and counts the result. It
 * logs when the list is empty or when the profile has no nodes.
 */
using StubCore.Entities;
using System.Collections.Generic;
using System.Linq;

namespace StubCore.Plugins.DataCollector
{
    public class NodesCollector : FrontCollector
    {
        private readonly string sourceName;
        private readonly string nodesFolder;


        public NodesCollector(string name, string folder) : base(name, folder)
        {
            this.sourceName = name;
            this.nodesFolder = folder;
        }

        public List<Node> GetNodesforProfile(int id)
        {
            var nodesList = new List<Node>();
            
            var list = GetFiles<Node>();
            if (list.Count > 0)
            {
                nodesList = list.Where(node => node.profileID == id).ToList();
                if (nodesList.Count == 0) {
                    _logger.NoItemsFoundForProfile(id, nodesFolder);
                }
            }
            else
            {
                _logger.ItemsListNotExists(nodesFolder);
            }
            return nodesList;
        }

        /// <summary>
        /// Counting goes through GetNodesforProfile, so the whole list is read and parsed and the
        /// same log messages are written. A result of 0 covers both an empty list and no match.
        /// </summary>
        public int GetNodesCount(int profileID) {
            var _nodesList = GetNodesforProfile(profileID);
            return _nodesList.Count;
        }

    }
}

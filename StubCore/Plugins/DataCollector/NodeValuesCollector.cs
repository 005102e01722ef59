/*
 * Reads the whole node values list through FrontCollector and filters it by file, by a single node
 * or by a set of nodes. Each method re-reads the list and returns an empty list when nothing
 * matches. Each also logs either a no-list message or a no-match message that names what was
 * searched.
 */
using StubCore.Entities;
using System.Collections.Generic;
using System.Linq;

namespace StubCore.Plugins.DataCollector
{
    public class NodeValuesCollector : FrontCollector
    {
        private readonly string sourceName;
        private readonly string nodesFolder;

        public NodeValuesCollector(string name, string folder) : base(name, folder)
        {
            this.sourceName = name;
            this.nodesFolder = folder;
        }

        public List<NodeValue> GetValuesFile(int fileID)
        {
            var valuesList = new List<NodeValue>();
            
            var list = GetFiles<NodeValue>();
            if (list.Count > 0)
            {
                valuesList = list.Where(value => value.fileID == fileID).ToList();
                if (valuesList.Count == 0)
                {
                    _logger.NoFileValuesWasFound(fileID);
                }
            }
            else
            {
                _logger.ItemsListNotExists(nodesFolder);
            }
            return valuesList;
        }

        public List<NodeValue> GetValuesNode(int nodeID)
        {
            var valuesList = new List<NodeValue>();
            
            var list = GetFiles<NodeValue>();
            if (list.Count > 0)
            {
                valuesList = list.Where(value => value.nodeID == nodeID).ToList();
                if(valuesList.Count == 0)
                {
                    _logger.NoValuesFoundForNode(nodeID);
                }
            }
            else
            {
                _logger.ItemsListNotExists(nodesFolder);
            }
            return valuesList;
        }

        public List<NodeValue> GetAllValues(List<int> nodes) {
            var valuesList = new List<NodeValue>();
            
            var list = GetFiles<NodeValue>();
            if (list.Count > 0)
            {
                // Contains on a List is a linear scan, so the cost grows with the list size times
                // nodes.Count. Example: nodes [2, 5] against values with nodeID 2, 3, 5 keeps the
                // first and last values. An empty nodes list matches nothing and logs an empty ID
                // string.
                valuesList = list.Where(value => nodes.Contains(value.nodeID)).ToList();
                if (valuesList.Count == 0)
                {
                    _logger.NoValuesFoundForNodes(nodes);
                }
            }
            else
            {
                _logger.ItemsListNotExists(nodesFolder);
            }
            return valuesList;
        }

    }
}

/*
 * Supplies fixed option lists as TType pairs. Each call builds a new list, so callers may change
 * the result freely.
 */
using System.Collections.Generic;
using StubCore.Entities;

namespace StubCore.Plugins.DataCollector
{
    public class DataCollectorClass
    {
        /// <summary>
        /// Id is the content type string itself, value its display label; four entries in this
        /// order.
        /// </summary>
        public static List<TType> GetTransportTypeOptions()
        {
            List<TType> _accepted = new List<TType>();
            _accepted.Add(new TType() { id = "application/json", value = "Application Json" });
            _accepted.Add(new TType() { id = "application/xml", value = "Application XML" });
            _accepted.Add(new TType() { id = "text/xml", value = "Text XML" });
            _accepted.Add(new TType() { id = "application/soap+xml", value = "Application Soap + XML" });
            return _accepted;
        }

        /// <summary>
        /// Two request query kinds, "query" and "flexquery", each with a display label.
        /// </summary>
        public static List<TType> GetQueryTypeOptions()
        {
            List<TType> _selectTypes = new List<TType>();
            _selectTypes.Add(new TType() { id = "query", value = "Standart query" });
            _selectTypes.Add(new TType() { id = "flexquery", value = "Flex query" });
            return _selectTypes;
        }
    }
}

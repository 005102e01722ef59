/*
 * Wrappers used when parsing temporary files into node strings and namespace pairs.
 */
using System.Collections.Generic;



namespace StubCore.Entities
{
   public class TempNodesList
    {
        public List<string> nodes { get; set; }

    }

    public class TempSpacesList
    {
        public List<TType> namespaces { get; set; }
    }
}

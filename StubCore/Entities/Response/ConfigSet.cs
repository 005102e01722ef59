/*
 * Folder and file name pair that ConfigManager returns for a key.
 */
namespace StubCore.Entities.Response
{
    public class ConfigSet
    {
        public string folder { get; set; }
        public string file { get; set; }
    }
}

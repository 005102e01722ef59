/*
 * Base logger class holding one static NLog logger that every CollectorsLogger and ContextLogger
 * instance shares.
 */
namespace StubCore.Plugins.Logging
{
    public class DataLogger
    {
        public static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public void WriteInputMessage()
        {
        }

        public void WriteOutputMessage() { }

       
    }
}

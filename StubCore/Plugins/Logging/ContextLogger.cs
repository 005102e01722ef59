/*
 * Writes data-setup failures at Error level through DataLogger's shared NLog logger. FileManager
 * calls FileWasntSaved with the App_Data-relative path that failed, and the other two messages
 * take no arguments.
 */
namespace StubCore.Plugins.Logging
{
    public class ContextLogger : DataLogger
    {
        
        public void FilesAndFoldersNoCreated()
        {
            var result = "[FrontController] The data structure was not created.";
            _logger.Error(result);
        }

        public void FoldersValidationFault()
        {
            var result = "[FrontController] Folders structure is invalid";
            _logger.Error(result);
        }

        public void FileWasntSaved(string filePath)
        {
            var result = string.Format("[FileManager] File wasn't saved. Please check permissions. Context: [Filepath: {0}]", filePath);
            _logger.Error(result);
        }
    }
}

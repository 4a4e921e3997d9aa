/*
 * Holds the platform log client, which stays null until Initialize assigns the shared
 * LogClient.Instance; a repeated Initialize call returns at once.
 */
using VideoOS.Platform.Log;

namespace VideoOS.Plugins.Common.AuditLog
{
    public sealed class LoggerProvider : ILoggerProvider
    {
        private readonly string _loggerName;
        private bool _isInitialized;
        private LogClient _mipLogger;

        public bool IsInitialized => _isInitialized;

        /// <summary>
        /// AuditLogger dereferences this when registering and writing, so Initialize must run
        /// before the first audit write.
        /// </summary>
        public LogClient MipLogger => _mipLogger;

        public LoggerProvider(string loggerName)
        {
            _loggerName = loggerName;
        }

        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            _mipLogger = LogClient.Instance;

            _isInitialized = true;
        }
    }
}

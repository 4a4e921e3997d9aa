/*
 * Exposes the platform log client and whether it has been set up yet.
 */
using VideoOS.Platform.Log;

namespace VideoOS.Plugins.Common.AuditLog
{
    public interface ILoggerProvider
    {
        bool IsInitialized { get; }
        LogClient MipLogger { get; }
    }
}

/*
 * Contract for writing one audit entry, chosen by message id, with named parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.Plugins.Common.AuditLog
{
    public interface IAuditLogger
    {
        Task WriteAuditLogEntryAsync(string messageId, Dictionary<string, string> parameters);
    }
}

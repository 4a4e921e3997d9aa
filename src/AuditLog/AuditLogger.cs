/*
 * Writes audit entries through the platform log client, but first registers, once per instance, a
 * localized message dictionary for each of fourteen server cultures. A derived class supplies the
 * source, category, version and message names through GetLogMessagesInfo, which the constructor
 * reads a single time. Each call to WriteAuditLogEntryAsync waits on a one-slot semaphore,
 * registers the dictionaries if that has not yet succeeded, and then writes the entry. So within
 * one instance, registration and writing never run at the same time, and no entry is written until
 * registration has succeeded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Log;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.AuditLog
{
    // Each plugin should create own audit log wrapper class inheriting from the following class.
    // The base class abstracts common code for logging messages, while the inheriting class 
    // specifies the message string keys, categories, source names and plugin versions and ids.
    public abstract class AuditLogger : IAuditLogger
    {
        /// <summary>
        /// Used as the component both when registering dictionaries and when writing entries, so
        /// the two share the same component value.
        /// </summary>
        protected const string COMPONENT = "All";

        private readonly IStringResourceReader _resourceReader;
        /// <summary>
        /// An initial count of one makes this an async lock around registration and writing.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Read and written only while the semaphore is held.
        /// </summary>
        private bool _messagesRegistered;

        private readonly ILoggerProvider _loggerProvider;
        private readonly LogMessagesInfo _auditMessagesInfo;

        #region "Protected"

        /// <summary>
        /// The Id fields are passed to the log client unchanged, while the StringName fields are
        /// resource keys that are resolved separately for each culture.
        /// </summary>
        protected class LogMessagesInfo
        {
            public readonly string SourceId;
            public readonly string SourceStringName;
            public readonly string CategoryId;
            public readonly string CategoryStringName;
            public readonly string Version;
            /// <summary>
            /// Each name serves both as the message id and as its resource key, so names must be
            /// unique; a duplicate makes Dictionary.Add in GetLogMessages throw ArgumentException.
            /// </summary>
            public readonly List<string> LogMessageStringNames;

            public LogMessagesInfo(string categoryId, string categoryStringName, string sourceId, string sourceStringName, string version,
                List<string> logMessageStringNames)
            {
                CategoryId = categoryId;
                CategoryStringName = categoryStringName;
                SourceId = sourceId;
                SourceStringName = sourceStringName;
                Version = version;
                LogMessageStringNames = logMessageStringNames;
            }
        }

        protected abstract LogMessagesInfo GetLogMessagesInfo();

        #endregion

        protected AuditLogger([NotNull]ILoggerProvider loggerProvider, [NotNull]IStringResourceReader resourceReader)
        {
            _resourceReader = resourceReader;
            _loggerProvider = loggerProvider;
            // The derived override runs before the derived constructor body, so it must not rely
            // on fields that body sets.
            _auditMessagesInfo = GetLogMessagesInfo();
        }

        #region "Public"

        public async Task WriteAuditLogEntryAsync(string messageId, Dictionary<string, string> parameters)
        {
            // Null when no item of kind Server exists; it is read before the lock is taken.
            var relatedItem = Configuration.Instance.GetItemsByKind(Kind.Server).FirstOrDefault();

            // ConfigureAwait(false) lets the continuation run without the captured synchronization
            // context.
            await _semaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                RegisterMessages();
                // The outcome string is fixed, so every entry written here is recorded as granted.
                _loggerProvider.MipLogger.AuditEntry(_auditMessagesInfo.SourceId, COMPONENT, messageId, relatedItem, parameters, "Granted");
            }
            finally
            {
                // Releasing in finally keeps later calls from waiting forever if registration or
                // the write throws.
                _semaphore.Release();
            }
        }

        #endregion

        #region "Private"

        // Register message and message resources in the MediaServer log database for visibility in the AuditLog tool
        private void RegisterMessages()
        {
            // If RegisterDictionary throws partway through, the flag stays false and the next call
            // registers every culture again from the start.
            if (_messagesRegistered)
            {
                return;
            }

            foreach (var culture in _supportedServerCultures)
            {
                // With three message names, for example, each of the 14 passes builds a
                // three-message dictionary, giving 14 registrations and 42 messages in all.
                Dictionary<string, LogMessage> logMessages = GetLogMessages(culture);

                var dictionary = new LogMessageDictionary(culture.Name,
                    _auditMessagesInfo.Version, _auditMessagesInfo.SourceId,
                    _auditMessagesInfo.SourceStringName, COMPONENT,
                    logMessages, "Server");
                _loggerProvider.MipLogger.RegisterDictionary(dictionary);
            }

            _messagesRegistered = true;
        }

        // Get single log message object
        private LogMessage GetLogMessage(string stringName, CultureInfo culture)
        {
            // Only the message text and the category name depend on the culture; group, severity,
            // status and related kind are the same for every message.
            var logMessage = new LogMessage
            {
                Id = stringName,
                Message = _resourceReader.GetString(stringName, culture),
                Group = "Audit",
                Severity = "Info",
                Status = "Success",
                Category = _auditMessagesInfo.CategoryId,
                CategoryName = _resourceReader.GetString(_auditMessagesInfo.CategoryStringName, culture),
                RelatedObjectKind = Kind.Server
            };

            return logMessage;
        }

        // Get full list of log messages
        private Dictionary<string, LogMessage> GetLogMessages(CultureInfo culture)
        {
            var logMessages = new Dictionary<string, LogMessage>();

            foreach (var stringName in _auditMessagesInfo.LogMessageStringNames)
            {
                var logMessage = GetLogMessage(stringName, culture);
                logMessages.Add(stringName, logMessage);
            }

            return logMessages;
        }

        /// <summary>
        /// Built once for the type; the CultureInfo constructor throws for a name it does not
        /// recognize.
        /// </summary>
        private static readonly IReadOnlyList<CultureInfo> _supportedServerCultures =
            new[]
            {
                "da-DK", "de-DE", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP",
                "ko-KR", "pt-BR", "ru-RU", "sv-SE", "tr-TR", "zh-CN", "zh-TW"
            }.Select(name => new CultureInfo(name)).ToList();

        #endregion
    }
}

// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Platform.Log
{
    /// <summary>
    /// One message of a log dictionary.
    /// </summary>
    public class LogMessage
    {
        public string Id { get; set; }
        public string Message { get; set; }
        public string Group { get; set; }
        public string Severity { get; set; }
        public string Status { get; set; }
        public string Category { get; set; }
        public string CategoryName { get; set; }
        public Guid RelatedObjectKind { get; set; }
    }

    /// <summary>
    /// The messages of one source and component in one culture.
    /// </summary>
    public class LogMessageDictionary
    {
        public LogMessageDictionary(string culture, string version, string sourceId, string sourceName, string component,
            Dictionary<string, LogMessage> messages, string logType)
        {
            Culture = culture;
            Version = version;
            SourceId = sourceId;
            SourceName = sourceName;
            Component = component;
            Messages = messages;
            LogType = logType;
        }

        public string Culture { get; }
        public string Version { get; }
        public string SourceId { get; }
        public string SourceName { get; }
        public string Component { get; }
        public Dictionary<string, LogMessage> Messages { get; }
        public string LogType { get; }
    }

    /// <summary>
    /// An audit entry as it was recorded.
    /// </summary>
    public class AuditLogEntry
    {
        public string MessageId { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// The log server: keeps registered dictionaries and recorded audit entries.
    /// </summary>
    public class LogClient
    {
        public static LogClient Instance { get; } = new LogClient();

        public List<LogMessageDictionary> Dictionaries { get; } = new List<LogMessageDictionary>();

        public List<AuditLogEntry> AuditEntries { get; } = new List<AuditLogEntry>();

        public void RegisterDictionary(LogMessageDictionary dictionary)
        {
            lock (Dictionaries)
            {
                Dictionaries.Add(dictionary);
            }
        }

        /// <summary>
        /// Records the entry with its text from the dictionary of its source and component in the
        /// current UI culture, else en-US; the text is null when no dictionary holds the message.
        /// </summary>
        public void AuditEntry(string sourceId, string component, string messageId, Item relatedItem,
            Dictionary<string, string> parameters, string permissionState)
        {
            LogMessage message = null;
            lock (Dictionaries)
            {
                var dictionaries = Dictionaries.Where(x => x.SourceId == sourceId && x.Component == component).ToList();
                var dictionary = dictionaries.FirstOrDefault(x => x.Culture == CultureInfo.CurrentUICulture.Name)
                                 ?? dictionaries.FirstOrDefault(x => x.Culture == "en-US");
                dictionary?.Messages.TryGetValue(messageId, out message);
            }

            lock (AuditEntries)
            {
                AuditEntries.Add(new AuditLogEntry { MessageId = messageId, Text = message?.Message });
            }
        }
    }
}

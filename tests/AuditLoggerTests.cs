using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform.Log;
using VideoOS.Plugins.Common.AuditLog;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class AuditLoggerTests
    {
        [Fact]
        public async Task WriteAuditLogEntryAsync_RegistersTheCulturesOnceThenWritesEachEntry()
        {
            // LogClient.Instance is shared with other tests, so both lists are emptied first for
            // the counts below to hold.
            LogClient.Instance.Dictionaries.Clear();
            LogClient.Instance.AuditEntries.Clear();
            var loggerProvider = new LoggerProvider("tests");
            loggerProvider.Initialize();
            var logger = new ExampleAuditLogger(loggerProvider, new StringResourceReader(ExamplePlugin.AuditMessages));

            await logger.WriteAuditLogEntryAsync(ExampleAuditLogger.ConfigurationSaved, new Dictionary<string, string>());
            await logger.WriteAuditLogEntryAsync(ExampleAuditLogger.ConfigurationRead, new Dictionary<string, string>());

            // 14 distinct cultures among 14 dictionaries means the second write registered nothing
            // new.
            Assert.Equal(14, LogClient.Instance.Dictionaries.Select(x => x.Culture).Distinct().Count());
            Assert.Equal(14, LogClient.Instance.Dictionaries.Count);
            Assert.Equal(new[] { "The example configuration was saved", "The example configuration was read" },
                LogClient.Instance.AuditEntries.Select(x => x.Text));
        }
    }
}

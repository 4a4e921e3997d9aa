using System;
using VideoOS.Platform;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void NewConfiguration_ListsItsChangesUntilSaved()
        {
            var configuration = new ExampleConfiguration(Guid.NewGuid()) { RetentionDays = 30 };

            Assert.True(configuration.HasChanges);
            // A new configuration counts its two ids as changes along with the setter.
            Assert.Equal(new[] { "PluginId", "BundleId", "RetentionDays" }, configuration.ModifiedProperties);

            configuration.ItemSaved();

            Assert.False(configuration.HasChanges);
        }

        [Fact]
        public void SetProperty_CountsOnlyRealChangesAfterSave()
        {
            var configuration = new ExampleConfiguration(Guid.NewGuid()) { RetentionDays = 30 };
            configuration.ItemSaved();

            // Writing the value already held leaves HasChanges false.
            configuration.RetentionDays = 30;
            Assert.False(configuration.HasChanges);

            configuration.RetentionDays = 31;
            Assert.Equal(new[] { "RetentionDays" }, configuration.ModifiedProperties);
        }

        [Fact]
        public void SetProperty_RefusesTheReservedKeys()
        {
            var configuration = new ReservedKeyConfiguration();

            // SetProperty refuses both id keys with ArgumentException, even when called from a
            // subclass.
            Assert.Throws<ArgumentException>(() => configuration.Set("PluginId", Guid.NewGuid()));
            Assert.Throws<ArgumentException>(() => configuration.Set("BundleId", Guid.NewGuid()));
        }

        [Fact]
        public void GetPluginConfiguration_ReadsBackAStoredConfiguration()
        {
            var pluginId = ExamplePlugin.Info.Id;
            var configuration = new ExampleConfiguration(Guid.NewGuid()) { RetentionDays = 12 };
            Configuration.Instance.StoreItemConfiguration(pluginId, configuration.Item);

            // Other tests store under the same plugin id too, so the stored item is picked out by
            // its bundle id.
            var stored = Assert.Single(new ExampleConfigurationProvider().GetPluginConfiguration(pluginId, ExamplePlugin.Info.ConfigurationKind),
                x => x.BundleId == configuration.BundleId);

            Assert.Equal(pluginId, stored.PluginId);
            Assert.Equal("12", stored.ReportProperties["Retention days"]);
        }

        [Fact]
        public void GetPluginConfiguration_RefusesAnItemWithoutTheIds()
        {
            // A fresh plugin id keeps this test's item apart from everything else in the shared
            // store.
            var pluginId = Guid.NewGuid();
            var kind = ExamplePlugin.Info.ConfigurationKind;
            // The item has no PluginId or BundleId property, so wrapping it fails with
            // FormatException.
            Configuration.Instance.StoreItemConfiguration(pluginId, new Item(null, Guid.Empty, Guid.NewGuid(), "no ids", FolderType.No, kind));

            Assert.Throws<FormatException>(() => new ExampleConfigurationProvider().GetPluginConfiguration(pluginId, kind));
        }

        private class ReservedKeyConfiguration : ExampleConfiguration
        {
            public ReservedKeyConfiguration() : base(Guid.NewGuid())
            {
            }

            public void Set(string key, object value) => SetProperty(key, value);
        }
    }
}

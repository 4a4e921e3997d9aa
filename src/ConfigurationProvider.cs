using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Plugins.Common.Settings;

namespace VideoOS.Plugins.Common
{
    /// <summary>
    /// A configuration provider
    /// </summary>
    public abstract class ConfigurationProvider
    {
        /// <summary>
        /// Creates the plugin configuration.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected abstract PluginConfiguration CreatePluginConfiguration(Item item);

        /// <summary>
        /// Gets the plugin configuration.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="configurationKind">Kind of the configuration.</param>
        /// <returns></returns>
        public IEnumerable<PluginConfiguration> GetPluginConfiguration(Guid pluginId, Guid configurationKind)
        {
            // The server id argument is null. Each item is wrapped by the subclass factory, and
            // ToList makes the result a fixed snapshot rather than a lazy query.
            return Configuration.Instance.GetItemConfigurations(pluginId, null, configurationKind).Select(CreatePluginConfiguration).ToList();
        }
    }
}

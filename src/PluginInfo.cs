using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.Plugins.Common
{
    /// <summary>
    /// Contains information about a plugin
    /// </summary>
    public class PluginInfo
    {
        /// <summary>
        /// Gets the Id of the plugin
        /// </summary>
        public Guid Id { get; }
        /// <summary>
        /// Gets the name of the plugin
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Gets the license type of the plugin
        /// </summary>
        public string LicenseType { get; }
        /// <summary>
        /// Gets the kind of the plugin configuration.
        /// </summary>
        public Guid ConfigurationKind { get; }
        /// <summary>
        /// Gets the name of the plugin configuration.
        /// </summary>
        public string ConfigurationName { get; }
        /// <summary>
        /// Contains the event groups that is know to be used by the plugin
        /// </summary>
        public virtual IEnumerable<EventGroup> KnownEventGroups { get; }

        /// <summary>
        /// Contains the event types that is know to be used by the plugin
        /// </summary>
        public virtual IEnumerable<EventType> KnownEventTypes { get; }


        /// <summary>
        /// Initializes a new instance of the <see cref="PluginInfo"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="licenseType">Type of the license.</param>
        /// <param name="configurationKind">Kind of the configuration.</param>
        /// <param name="configurationName">Name of the configuration.</param>
        public PluginInfo(Guid id, string name, string licenseType, Guid configurationKind, string configurationName)
        {
            // Values are stored as given, with no checks; a null name or license type is accepted
            // here.
            Id = id;
            Name = name;
            // This string is passed on unchanged to the license manager as the license type.
            LicenseType = licenseType;
            // ConfigurationKind is used as the kind when plugin configuration items are read and
            // written.
            ConfigurationKind = configurationKind;
            ConfigurationName = configurationName;
        }
    }
}

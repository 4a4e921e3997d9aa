using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.Settings
{
    /// <summary>
    /// A plugin configuration
    /// </summary>
    public abstract class PluginConfiguration
    {
        private readonly Item _item;
        private const string PluginIdKey = "PluginId";
        private const string BundleIdKey = "BundleId";

        /// <summary>
        /// Gets the report properties.
        /// </summary>
        /// <returns></returns>
        protected abstract Dictionary<string, string> GetReportProperties();

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns></returns>
        protected abstract string GetName();

        /// <summary>
        /// Gets the plugin identifier.
        /// </summary>
        /// <value>
        /// The plugin identifier.
        /// </value>
        public Guid PluginId { get; }

        /// <summary>
        /// Gets the bundle identifier.
        /// </summary>
        public Guid BundleId { get; }

        /// <summary>
        /// Gets the report properties.
        /// </summary>
        /// <value>
        /// The report properties.
        /// </value>
        public IReadOnlyDictionary<string, string> ReportProperties => GetReportProperties();

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public Item Item => _item;

        /// <summary>
        /// Gets if there are changes in the configuration (from the _item received in constructor)
        /// </summary>
        /// <value>
        /// true or false
        /// </value>
        public bool HasChanges => _modifiedProperties.Any();

        /// <summary>
        /// Lists the keys from the _item that has been changed. Are cleared when method <see cref="VideoOS.Plugins.Common.Settings.PluginConfiguration.ItemSaved"/> is called.
        /// </summary>
        public List<string> ModifiedProperties => _modifiedProperties;

        private readonly List<string> _modifiedProperties = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginConfiguration" /> class.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="bundleId">The bundle identifier.</param>
        /// <param name="kind">The kind.</param>
        protected PluginConfiguration(Guid pluginId, Guid bundleId, Guid kind)
        {
            // The object id comes from bundle and kind alone, so every configuration with the same
            // bundle and kind gets the same id and maps to one stored item.
            var newId = GetObjectId(bundleId, kind);

            _item = new Item
            {
                FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, newId, FolderType.No, kind),
                Name = GetName()
            };

            // The ids go through SetInternalProperty, so a new configuration starts with both keys
            // in ModifiedProperties and HasChanges is true.
            SetInternalProperty(PluginIdKey, pluginId.ToString());
            PluginId = pluginId;

            SetInternalProperty(BundleIdKey, bundleId.ToString());
            BundleId = bundleId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginConfiguration" /> class.
        /// </summary>
        /// <param name="item">The item.</param>
        protected PluginConfiguration([NotNull] Item item)
        {
            _item = item;

            // new Guid throws FormatException when a key is missing (the default is the empty
            // string) or holds a malformed value, so only items that already carry both keys can
            // be loaded.
            var pluginIdStr = GetProperty(PluginIdKey, string.Empty);
            PluginId = new Guid(pluginIdStr);

            var bundleIdStr = GetProperty(BundleIdKey, string.Empty);
            BundleId = new Guid(bundleIdStr);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentException">The given key '{key}' is reserved;key</exception>
        protected void SetProperty(string key, object value)
        {
            // The ids are written only by the constructors; letting SetProperty overwrite them
            // would break the round trip through the item constructor.
            if (key == PluginIdKey || key == BundleIdKey)
            {
                throw new ArgumentException($"The given key '{key}' is reserved", nameof(key));
            }

            // value.ToString() throws on null, and values are stored as strings in their current
            // culture form.
            SetInternalProperty(key, value.ToString());
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        protected string GetProperty(string key, string defaultValue = null)
        {
            return _item.Properties.TryGetValue(key, out var res) ? res : defaultValue;
        }

        private static Guid GetObjectId(Guid bundleId, Guid configurationKind)
        {
            var bundleIdBytes = bundleId.ToByteArray();
            var configurationKindBytes = configurationKind.ToByteArray();

            var objectIdBytes = new byte[bundleIdBytes.Length];

            for (var i = 0; i < bundleIdBytes.Length; i++)
            {
                // A byte-wise XOR of the two Guids is symmetric, so swapping bundle and kind gives
                // the same id, and equal inputs give Guid.Empty.
                objectIdBytes[i] = (byte)(bundleIdBytes[i] ^ configurationKindBytes[i]);
            }

            return new Guid(objectIdBytes);
        }

        private void SetInternalProperty(string key, string value)
        {
            var hasChanged = false;

            if (_item.Properties.TryGetValue(key, out var currentValue))
            {
                // Setting the same value again is not counted as a change.
                if (currentValue != value)
                {
                    _item.Properties[key] = value;
                    hasChanged = true;
                }
            }
            else
            {
                _item.Properties.Add(key, value);
                hasChanged = true;
            }

            // Each key is listed at most once, however many times it changes.
            if (hasChanged && !_modifiedProperties.Contains(key))
            {
                _modifiedProperties.Add(key);
            }
        }

        /// <summary>
        /// Item has been saved. Clears the list <see cref="PluginConfiguration.ModifiedProperties"/>
        /// </summary>
        public void ItemSaved()
        {
            // Only the change list is cleared; the item's property values stay as they are.
            _modifiedProperties.Clear();
        }
    }
}

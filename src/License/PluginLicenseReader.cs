using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Plugins.Common.Permission;
using VideoOS.Plugins.Common.Platform;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.License
{
    /// <summary>
    /// Plugin licensing
    /// </summary>
    public class PluginLicenseReader : IPluginLicenseReader, ILicensePermissionProvider, ILicensedDevicesReader
    {
        private readonly object _licenseLock = new object();
        private IEnumerable<LicenseDeviceEntry> _licensedDevicesCache = new List<LicenseDeviceEntry>();

        /// <summary>
        /// Gets the plugin identifier.
        /// </summary>
        /// <value>
        /// The plugin identifier.
        /// </value>
        public Guid PluginId { get; }

        /// <summary>
        /// Gets the license information.
        /// </summary>
        /// <value>
        /// The license information.
        /// </value>
        public LicenseInformation LicenseInfo
        {
            get
            {
                lock (_licenseLock)
                {
                    if (!_wasLicenseLoaded || _licenseHasChanged)
                    {
                        // A null from the wrapper is cached as well, so a missing license is asked
                        // for again only after a change notice.
                        _licenseInfo = _licenseWrapper.GetLicenseInformation(PluginId, _licenseType)?.Clone();
                        _licenseHasChanged = false;
                        _wasLicenseLoaded = true;
                    }
                }
                
                // The cached object is returned outside the lock and shared by callers;
                // LicenseRequest gives a separate copy.
                return _licenseInfo;
            }
        }
        /// <summary>
        /// Gets the license request.
        /// </summary>
        /// <value>
        /// The license request.
        /// </value>
        public LicenseInformation LicenseRequest => LicenseInfo?.Clone();

        /// <summary>
        /// Determines whether this plugin is licensed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is licensed; otherwise, <c>false</c>.
        /// </value>
        public bool IsLicensed => IsValid(LicenseInfo);

        /// <summary>
        /// Gets the maximum devices with license.
        /// </summary>
        /// <value>
        /// The maximum devices.
        /// </value>
        public int MaximumDevices
        {
            get
            {
                var license = LicenseInfo;
                if (!IsValid(license))
                {
                    return 0;
                }

                // Activations on other servers reduce the limit; e.g. Counter 10 with
                // TotalActivated 7 and Activated 3 gives 10 - 4 = 6.
                return license.Counter - ActivatedDevicesInOtherServers;
            }
        }

        private int ActivatedDevicesInOtherServers
        {
            get
            {
                var count = 0;

                // Only a LicenseResponse has activation totals; any other license type counts zero
                // here.
                if (LicenseInfo is LicenseResponse response)
                {
                    count = response.TotalActivated - response.Activated;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the number of devices that can still be assigned a license.
        /// </summary>
        public int AvailableDevicesNumber
        {
            get
            {
                var license = LicenseInfo;
                if (!IsValid(license) || license.ItemIdentifications == null)
                {
                    return 0;
                }

                // The result never goes below zero, although MaximumDevices on its own can.
                return Math.Max(0, MaximumDevices - license.ItemIdentifications.Count);
            }
        }

        /// <summary>
        /// Gets the number of devices with a trial license.
        /// </summary>
        public int TrialDevicesNumber
        {
            get
            {
                var license = LicenseInfo;
                if (!IsValid(license) || license.ItemIdentifications == null)
                {
                    return 0;
                }

                return license.ItemIdentifications.Where(x => x.ItemTrial).Count();
            }
        }

        /// <summary>
        /// Gets the number of devices with an activated license.
        /// </summary>
        public int ActiveDevicesNumber
        {
            get
            {
                var license = LicenseInfo;
                if (!IsValid(license) || license.ItemIdentifications == null)
                {
                    return 0;
                }

                return license.ItemIdentifications.Where(x => !x.ItemTrial).Count();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLicenseReader" /> class.
        /// </summary>
        /// <param name="pluginId">The plugin id.</param>
        /// <param name="licenseType">Type of the license.</param>
        /// <param name="licenseWrapper">The license wrapper.</param>
        /// <param name="platformProvider">The platform provider.</param>
        public PluginLicenseReader(Guid pluginId, string licenseType, [NotNull] ILicenseWrapper licenseWrapper, [NotNull] IPlatformProvider platformProvider)
        {
            PluginId = pluginId;
            _licenseType = licenseType;

            _licenseWrapper = licenseWrapper;
            _platformProvider = platformProvider;
        }
        /// <summary>
        /// Registers for license change notifications
        /// </summary>
        public void Init()
        {
            // Init can be called more than once; only the first call registers. Close allows
            // registering again.
            if (_regLicenseReceiver == null)
            {
                _regLicenseReceiver = _platformProvider.EnvironmentManager.RegisterReceiver(
                    OnLicenseChanged, new MessageIdFilter(MessageId.System.LicenseChangedIndication));
            }
        }

        /// <summary>
        /// Unregisters from license change notifications
        /// </summary>
        public void Close()
        {
            if (_regLicenseReceiver != null)
            {
                _platformProvider.EnvironmentManager.UnRegisterReceiver(_regLicenseReceiver);
                _regLicenseReceiver = null;
            }
        }

        private static bool IsValid(LicenseInformation license)
        {
            // The expiry moment itself still counts as valid.
            return license != null && license.Expire.ToUniversalTime() >= DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Gets the devices assigned to the license, trial ones included
        /// </summary>
        public IEnumerable<LicenseDeviceEntry> GetAssignedDevices()
        {
            var existingLicense = LicenseInfo;
            if (existingLicense?.ItemIdentifications == null || existingLicense.ItemIdentifications.Count <= 0)
            {
                return new List<LicenseDeviceEntry>();
            }

            // Guid.Parse throws when an item id is not a Guid. The group name is left null.
            return existingLicense.ItemIdentifications.Select(x => new LicenseDeviceEntry(Guid.Parse(x.Id), x.ItemTrial, x.ItemTrialEnd, x.Name)).ToList();
        }

        /// <summary>
        /// Show license assignment items, active license
        /// </summary>
        public IEnumerable<LicenseDeviceEntry> GetLicensedDevices(bool useCache = false)
        {
            if (!useCache || _licensedDevicesCache == null)
            {
                // Unexpired trial devices count as licensed too, together with activated ones.
                var licensedDevices = GetAssignedDevices().Where(x => !x.IsTrial || x.ExpirationDate > DateTime.UtcNow);

                if (licensedDevices.Any() && IsLicensed)
                {
                    // The lazy query is what gets cached, so it runs again on each later read,
                    // against the time of that read.
                    _licensedDevicesCache = licensedDevices;
                }
                else
                {
                    _licensedDevicesCache = new List<LicenseDeviceEntry>();
                }
            }

            return _licensedDevicesCache;
        }

        /// <summary>
        /// Verifies if device has charged license for plugin.
        /// </summary>
        /// <param name="deviceId">The device identifier</param>
        /// <param name="useCache">if set to <c>true</c> [use cached value].</param>
        /// <returns></returns>
        public bool IsDeviceLicensed(Guid deviceId, bool useCache = false)
        {
            return GetLicensedDevices(useCache).Any(x => x.DeviceId == deviceId);
        }

        /// <summary>
        /// Determines whether any device is licensed.
        /// </summary>
        /// <param name="useCache">if set to <c>true</c> [use cached value].</param>
        /// <returns></returns>
        public bool IsAnyDeviceLicensed(bool useCache = false)
        {
            return GetLicensedDevices(useCache).Any();
        }

        /// <summary>
        /// Marks the license to be reloaded
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        private object OnLicenseChanged(Message message, FQID destination, FQID sender)
        {
            // Only sets a flag; the license is loaded again on the next LicenseInfo read. This
            // runs on the messaging thread without the lock.
            _licenseHasChanged = true;
            return null;
        }


        private bool _licenseHasChanged;
        private bool _wasLicenseLoaded;
        private LicenseInformation _licenseInfo;
        protected readonly string _licenseType;

        protected readonly ILicenseWrapper _licenseWrapper;

        private object _regLicenseReceiver;
        protected readonly IPlatformProvider _platformProvider;
    }
}

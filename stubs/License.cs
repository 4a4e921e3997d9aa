// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
// LicenseManager stands in for the licence server and always refuses: no licence is ever issued here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// A plugin's licence, or a reservation of devices for it.
    /// </summary>
    public class LicenseInformation
    {
        public enum CounterMethodEnum
        {
            Total
        }

        public Guid PluginId { get; set; }
        public string LicenseType { get; set; }
        public DateTime Expire { get; set; }
        public int Counter { get; set; }
        public CounterMethodEnum CounterMethod { get; set; }
        public Collection<LicenseItem> ItemIdentifications { get; set; }

        /// <summary>
        /// A copy of the same type, with copies of the items.
        /// </summary>
        public LicenseInformation Clone()
        {
            var copy = (LicenseInformation)MemberwiseClone();
            if (ItemIdentifications != null)
            {
                copy.ItemIdentifications = new Collection<LicenseItem>(ItemIdentifications.Select(x => x.Clone()).ToList());
            }

            return copy;
        }
    }

    /// <summary>
    /// A licence as the licence server answers it, with its activations.
    /// </summary>
    public class LicenseResponse : LicenseInformation
    {
        public int TotalActivated { get; set; }
        public int Activated { get; set; }
    }

    /// <summary>
    /// A device in a licence.
    /// </summary>
    public class LicenseItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool ItemTrial { get; set; }
        public DateTime ItemTrialEnd { get; set; }

        internal LicenseItem Clone() => (LicenseItem)MemberwiseClone();
    }

    /// <summary>
    /// Stands in for the licence server, which cannot be reached here: it refuses every licence.
    /// </summary>
    public class LicenseManager
    {
        public ReservedLicenseManager ReservedLicenseManager { get; } = new ReservedLicenseManager();

        /// <summary>
        /// Always null: the licence server refuses.
        /// </summary>
        public LicenseInformation GetLicense(Guid pluginId, string licenseType)
        {
            return null;
        }
    }

    /// <summary>
    /// Keeps the devices a plugin has reserved, per plugin id and licence type.
    /// </summary>
    public class ReservedLicenseManager
    {
        private readonly Dictionary<(Guid, string), LicenseInformation> _reservations = new Dictionary<(Guid, string), LicenseInformation>();

        public LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
        {
            lock (_reservations)
            {
                return _reservations.TryGetValue((pluginId, licenseType), out var reservation) ? reservation : null;
            }
        }

        public void SaveLicenseInformation(LicenseInformation licenseInformation)
        {
            lock (_reservations)
            {
                _reservations[(licenseInformation.PluginId, licenseInformation.LicenseType)] = licenseInformation.Clone();
            }
        }
    }
}

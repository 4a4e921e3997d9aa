using System;
using VideoOS.Plugins.Common.Settings;

namespace VideoOS.Plugins.Common.License
{
    /// <summary>
    /// A device entry with license state
    /// </summary>
    public class LicenseDeviceEntry : DeviceEntry
    {
        /// <summary>
        /// Gets the trial expiration date.
        /// </summary>
        public DateTime ExpirationDate { get; private set; }

        /// <summary>
        /// Gets whether the device uses a trial license.
        /// </summary>
        public bool IsTrial { get; private set; }

        /// <summary>
        /// Gets whether the trial license has expired.
        /// </summary>
        public bool IsExpired => IsTrial && DateTime.UtcNow > ExpirationDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseDeviceEntry"/> class.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="isTrial">Whether the license is a trial.</param>
        /// <param name="expirationDate">The trial expiration date.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="groupName">Name of the group.</param>
        public LicenseDeviceEntry(Guid deviceId, bool isTrial, DateTime expirationDate, string deviceName = null, string groupName = null)
            : base(deviceId, deviceName, groupName)
        {
            IsTrial = isTrial;
            // The date is compared with UtcNow, so it is expected to be in UTC.
            ExpirationDate = expirationDate;
        }
    }
}

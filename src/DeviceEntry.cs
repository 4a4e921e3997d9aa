using System;

namespace VideoOS.Plugins.Common
{
    /// <summary>
    /// A device entry 
    /// </summary>
    public class DeviceEntry
    {
        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        public string GroupName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEntry"/> class.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="groupName">Name of the group.</param>
        public DeviceEntry(Guid deviceId, string deviceName = null, string groupName = null)
        {
            // Only the id is required; name and group stay null when they are not given, so
            // callers must handle null for both.
            DeviceId = deviceId;
            DeviceName = deviceName;
            // The group may be a " | " joined list of several paths, not a single group name.
            GroupName = groupName;
        }
    }
}

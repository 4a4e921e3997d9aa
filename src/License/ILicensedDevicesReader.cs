/*
 * Reports device counts for a plugin license and lists the licensed devices, optionally from
 * cache, and the assigned devices.
 */
using System.Collections.Generic;

namespace VideoOS.Plugins.Common.License
{
    public interface ILicensedDevicesReader
    {
        int TrialDevicesNumber { get; }
        int ActiveDevicesNumber { get; }
        int AvailableDevicesNumber { get; }
        int MaximumDevices { get; }

        IEnumerable<LicenseDeviceEntry> GetLicensedDevices(bool useCache = false);
        IEnumerable<LicenseDeviceEntry> GetAssignedDevices();
    }
}

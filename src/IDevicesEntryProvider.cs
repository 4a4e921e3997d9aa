/*
 * Supplies the device entries known to a plugin as an enumerable sequence.
 */
using System.Collections.Generic;

namespace VideoOS.Plugins.Common
{
    public interface IDevicesEntryProvider
    {
        IEnumerable<DeviceEntry> GetDeviceEntries();
    }
}

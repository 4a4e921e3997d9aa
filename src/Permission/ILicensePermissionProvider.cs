/*
 * Answers whether the plugin is licensed overall, for one device id, or for any device, optionally
 * from cache.
 */
using System;

namespace VideoOS.Plugins.Common.Permission
{
    public interface ILicensePermissionProvider
    {
        bool IsLicensed { get; }
        bool IsDeviceLicensed(Guid deviceId, bool useCache = false);
        bool IsAnyDeviceLicensed(bool useCache = false);
    }
}

/*
 * Reads a plugin's license information for a given license type and saves license information
 * back.
 */
using System;
using VideoOS.Platform.License;

namespace VideoOS.Plugins.Common.License
{
    public interface ILicenseWrapper
    {
        LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType);
        void SaveLicenseInformation(LicenseInformation licenseInformation);
    }
}

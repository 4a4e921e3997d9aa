/*
 * Reads and saves one plugin's license through the platform license manager. GetLicenseInformation
 * works on a clone of the live license, swaps in the items of the reserved license, marking each
 * as trial unless the live license holds it as active and taking the live trial end date, then
 * sets the Total counter method; all of this runs under one lock. SaveLicenseInformation works
 * only in the administration environment: it writes the license as the reserved license inside a
 * mass update and posts an automatic license update request.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Plugins.Common.Platform;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.License
{
    /// <summary>
    /// Platform license wrapper
    /// </summary>
    public sealed class LicenseWrapper : ILicenseWrapper
    {
        private readonly IPlatformProvider _platformProvider;
        private readonly object _licenseLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseWrapper"/> class.
        /// </summary>
        /// <param name="platformProvider">The platform provider.</param>
        public LicenseWrapper([NotNull] IPlatformProvider platformProvider)
        {
            _platformProvider = platformProvider;
        }

        /// <summary>
        /// Takes the items of the reserved license, marking as trial those not activated in the license
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="reservedLicense">The reserved license.</param>
        private static void MergeActivatedItems(LicenseInformation license, LicenseInformation reservedLicense)
        {
            if (reservedLicense.ItemIdentifications == null)
            {
                // Guarantees the live license ends up with an empty collection, not null, after
                // the assignment at the end.
                reservedLicense.ItemIdentifications = new Collection<LicenseItem>();
            }

            // When the live license has no items or the reserved one is empty, reserved trial
            // flags and end dates are kept unchanged.
            if (license.ItemIdentifications != null && reservedLicense.ItemIdentifications.Count > 0)
            {
                // Both queries are lazy and are re-run for every reserved item inside the loop.
                var licensedTrial = license.ItemIdentifications.Where(x => x.ItemTrial);
                var activeLicensed = license.ItemIdentifications.Where(x => !x.ItemTrial).Select(x => x.Id);

                foreach (var item in reservedLicense.ItemIdentifications)
                {
                    // Example: live license has A active and B trial; reserved holds A, B, C. A
                    // becomes active, B trial with B's live end date, C trial with its own stored
                    // end date.
                    item.ItemTrial = !activeLicensed.Contains(item.Id);

                    if (item.ItemTrial)
                    {
                        var trial = licensedTrial.FirstOrDefault(x => x.Id == item.Id);
                        if (trial != null)
                        {
                            item.ItemTrialEnd = trial.ItemTrialEnd;
                        }
                    }
                }
            }

            // The reserved list replaces the live list wholesale, so live items absent from the
            // reserved license are dropped.
            license.ItemIdentifications = reservedLicense.ItemIdentifications;
        }

        #region ILicenseWrapper

        /// <summary>
        /// Get license information for plugin
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="licenseType">Type of the license.</param>
        /// <returns></returns>
        public LicenseInformation GetLicenseInformation(System.Guid pluginId, string licenseType)
        {
            LicenseInformation result = null;

            lock (_licenseLock)
            {
                // A missing license yields null right away; the clone keeps later changes off the
                // license manager's own object.
                result = _platformProvider.EnvironmentManager.LicenseManager.GetLicense(pluginId, licenseType)?.Clone();

                if (result == null)
                {
                    return null;
                }

                // Without a reserved license the live item list is returned as is.
                var reservedLicense = _platformProvider.EnvironmentManager.LicenseManager.ReservedLicenseManager.GetLicenseInformation(pluginId, licenseType)?.Clone();
                if (reservedLicense != null)
                {
                    MergeActivatedItems(result, reservedLicense);
                }

                result.CounterMethod = LicenseInformation.CounterMethodEnum.Total;
            }

            return result;
        }

        /// <summary>
        /// Save given license modifications in management client only
        /// </summary>
        /// <param name="licenseInformation">The license information.</param>
        public void SaveLicenseInformation(LicenseInformation licenseInformation)
        {
            // Throws PlatformNotSupportedException in any other environment type.
            if (_platformProvider.EnvironmentManager.EnvironmentType != EnvironmentType.Administration)
            {
                throw new System.PlatformNotSupportedException("Saving license is only supported in management client plugins");
            }

            _platformProvider.Configuration.BeginMassUpdate();

            _platformProvider.EnvironmentManager.LicenseManager.ReservedLicenseManager.SaveLicenseInformation(licenseInformation);
            // Posted after saving so the platform picks up the newly reserved items.
            _platformProvider.EnvironmentManager.PostMessage(new Message(MessageId.System.LicenseAutomaticUpdateRequest));

            _platformProvider.Configuration.EndMassUpdate();
        }

        #endregion
    }
}

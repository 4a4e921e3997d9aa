/*
 * Tests how license data is saved through LicenseWrapper and read back through
 * PluginLicenseReader. xUnit builds a new class instance for each test, so every test gets its own
 * random plugin id. Tests that save first set the static EnvironmentManager environment type,
 * because saving is allowed only in Administration. A counting decorator around the wrapper lets
 * one test see how often the reader fetches license information.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Plugins.Common.License;
using VideoOS.Plugins.Common.Platform;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class LicenseTests
    {
        private readonly Guid _pluginId = Guid.NewGuid();
        private readonly PlatformProvider _platform = new PlatformProvider();

        /// <summary>
        /// Builds a reservation with one item named "Lobby" under this test's plugin id and the
        /// example plugin's license type.
        /// </summary>
        private LicenseInformation Reservation() => new LicenseInformation
        {
            PluginId = _pluginId,
            LicenseType = ExamplePlugin.Info.LicenseType,
            ItemIdentifications = new Collection<LicenseItem> { new LicenseItem { Id = Guid.NewGuid().ToString(), Name = "Lobby" } }
        };

        /// <summary>
        /// Reads back what the reserved license manager holds for this plugin id and license type;
        /// it is null when nothing was saved, as the last test asserts.
        /// </summary>
        private LicenseInformation Reserved() =>
            EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(_pluginId, ExamplePlugin.Info.LicenseType);

        [Fact]
        public void RefusedLicence_LicensesNothingEvenWithAReservation()
        {
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.Administration;
            var wrapper = new LicenseWrapper(_platform);
            wrapper.SaveLicenseInformation(Reservation());
            var license = new PluginLicenseReader(_pluginId, ExamplePlugin.Info.LicenseType, wrapper, _platform);

            // A reservation exists, yet the reader reports no license and zero for every count.
            Assert.False(license.IsLicensed);
            Assert.Equal(new[] { 0, 0, 0, 0 },
                new[] { license.MaximumDevices, license.AvailableDevicesNumber, license.TrialDevicesNumber, license.ActiveDevicesNumber });
            Assert.Empty(license.GetLicensedDevices());
            Assert.False(license.IsAnyDeviceLicensed());
        }

        [Fact]
        public void LicenseChangedIndication_MakesTheNextReadAskAgainUntilClosed()
        {
            var wrapper = new CountingLicenseWrapper(new LicenseWrapper(_platform));
            var license = new PluginLicenseReader(_pluginId, ExamplePlugin.Info.LicenseType, wrapper, _platform);
            // Init comes before the reads, so the reader reacts to the license-changed message
            // posted later.
            license.Init();

            Assert.False(license.IsLicensed);
            Assert.False(license.IsLicensed);
            // Two reads of IsLicensed reach the wrapper only once, so the answer is cached after
            // the first fetch.
            Assert.Equal(1, wrapper.Reads);

            // The indication drops the cached answer, so the next read fetches again and Reads
            // goes from 1 to 2.
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.LicenseChangedIndication));
            Assert.False(license.IsLicensed);
            Assert.Equal(2, wrapper.Reads);

            // After Close, a further indication no longer clears the cache, and Reads stays at 2.
            license.Close();
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.LicenseChangedIndication));
            Assert.False(license.IsLicensed);
            Assert.Equal(2, wrapper.Reads);
        }

        [Fact]
        public void SaveLicenseInformation_InAdministrationKeepsTheReservation()
        {
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.Administration;

            new LicenseWrapper(_platform).SaveLicenseInformation(Reservation());

            Assert.Equal("Lobby", Assert.Single(Reserved().ItemIdentifications).Name);
        }

        [Fact]
        public void SaveLicenseInformation_OutsideAdministrationThrowsAndSavesNothing()
        {
            // Outside Administration, the save throws and no reservation is stored.
            EnvironmentManager.Instance.EnvironmentType = EnvironmentType.SmartClient;

            Assert.Throws<PlatformNotSupportedException>(() => new LicenseWrapper(_platform).SaveLicenseInformation(Reservation()));
            Assert.Null(Reserved());
        }

        /// <summary>
        /// Counts GetLicenseInformation calls before passing them to the inner wrapper; saves are
        /// forwarded without being counted.
        /// </summary>
        private class CountingLicenseWrapper : ILicenseWrapper
        {
            private readonly ILicenseWrapper _inner;

            public CountingLicenseWrapper(ILicenseWrapper inner) => _inner = inner;

            public int Reads { get; private set; }

            public LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
            {
                Reads++;
                return _inner.GetLicenseInformation(pluginId, licenseType);
            }

            public void SaveLicenseInformation(LicenseInformation licenseInformation) => _inner.SaveLicenseInformation(licenseInformation);
        }
    }
}

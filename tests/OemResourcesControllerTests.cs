/*
 * Checks that each name property of OemResourcesController returns its branding string from the
 * host's resources file, in the order the two arrays are paired.
 */
using VideoOS.Plugins.Common.OEM;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class OemResourcesControllerTests
    {
        [Fact]
        public void Names_AreReadFromTheHostsResourcesFile()
        {
            var oem = new OemResourcesController();

            Assert.Equal(
                new[] { "Sample Viewer", "Sample Manager", "Sample Viewer Client", "Viewer", "Sample Vision Works", "Vision Suite" },
                new[] { oem.COMMON_SMARTCLIENT_APPNAME, oem.ManagerApplicationName, oem.SmartClientProductName,
                    oem.SmartClientProductNameShort, oem.ManufacturerName, oem.ProductNameWithoutCompany });
        }
    }
}

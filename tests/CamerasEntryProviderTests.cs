/*
 * Builds a two-level camera tree in which one camera sits in two groups, and checks the entries
 * CamerasEntryProvider derives from it.
 */
using System;
using System.Linq;
using VideoOS.Platform;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class CamerasEntryProviderTests
    {
        [Fact]
        public void GetDeviceEntries_GivesNestedGroupPathsAndEachCameraOnce()
        {
            var lobby = Guid.NewGuid();
            var entrance = Guid.NewGuid();
            // The tree lives in the shared Configuration.Instance, so it is cleared first.
            Configuration.Instance.Items.Clear();
            Configuration.Instance.Items.Add(ExampleHost.Group("A",
                ExampleHost.Group("B", ExampleHost.Camera(lobby, "Lobby"), ExampleHost.Camera(entrance, "Entrance"))));
            Configuration.Instance.Items.Add(ExampleHost.Group("C", ExampleHost.Camera(entrance, "Entrance")));

            var entries = new CamerasEntryProvider().GetDeviceEntries().ToList();

            // Entrance appears once, with its paths A/B and C joined by " | ".
            Assert.Equal(new[] { (lobby, "Lobby", "A/B"), (entrance, "Entrance", "A/B | C") },
                entries.Select(x => (x.DeviceId, x.DeviceName, x.GroupName)));
        }
    }
}

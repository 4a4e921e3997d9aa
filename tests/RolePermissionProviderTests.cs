/*
 * Tests RolePermissionProvider against actions granted through SecurityAccess for a plugin id that
 * is new in each test instance. Read and write map to granted actions, any other action is checked
 * by its name, and a cached answer can be reused on request.
 */
using System;
using VideoOS.Platform.Util;
using VideoOS.Plugins.Common.Permission;
using VideoOS.Plugins.Common.Platform;
using Xunit;

namespace VideoOS.Plugins.Common.Tests
{
    public class RolePermissionProviderTests
    {
        private readonly Guid _pluginId = Guid.NewGuid();

        private RolePermissionProvider CreateProvider() => new RolePermissionProvider(_pluginId, new SecurityAccessWrapper(), new PlatformProvider());

        [Fact]
        public void Permissions_AreTheActionsGrantedOnThePlugin()
        {
            // Granting View makes the provider allow read, while write needs Manage, which is not
            // granted here.
            SecurityAccess.Grant(_pluginId, Actions.View);
            SecurityAccess.Grant(_pluginId, "EXPORT");
            var permissions = CreateProvider();

            Assert.True(permissions.IsAllowedToRead());
            Assert.False(permissions.IsAllowedToWrite());
            Assert.True(permissions.IsAllowedTo("EXPORT"));
            Assert.False(permissions.IsAllowedTo("DELETE"));
        }

        [Fact]
        public void UseCachedValue_KeepsTheEarlierAnswerUntilACallWithoutIt()
        {
            var permissions = CreateProvider();
            Assert.False(permissions.IsAllowedToWrite());

            SecurityAccess.Grant(_pluginId, Actions.Manage);

            // With useCachedValue the earlier false is returned despite the new Manage grant; the
            // next uncached call asks again and sees it.
            Assert.False(permissions.IsAllowedToWrite(useCachedValue: true));
            Assert.True(permissions.IsAllowedToWrite());
        }
    }
}

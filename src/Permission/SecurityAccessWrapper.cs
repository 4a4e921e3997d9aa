using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Plugins.Common.Permission
{
    /// <summary>
    /// Platform Security util wrapper
    /// </summary>
    public class SecurityAccessWrapper : ISecurityAccessWrapper
    {
        /// <summary>
        /// Check role permission.
        /// </summary>
        /// <param name="item">The plugin item.</param>
        /// <param name="actionId">The action identifier.</param>
        public void CheckPermission(Item item, string actionId)
        {
            // Static platform call wrapped behind an interface so that permission checks can be
            // replaced by other implementations.
            SecurityAccess.CheckPermission(item, actionId);
        }
    }
}

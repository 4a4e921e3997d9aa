/*
 * Checks a permission for a named action on a platform item.
 */
using VideoOS.Platform;

namespace VideoOS.Plugins.Common.Permission
{
    public interface ISecurityAccessWrapper
    {
        void CheckPermission(Item item, string actionId);
    }
}

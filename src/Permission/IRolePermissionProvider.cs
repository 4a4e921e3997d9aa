/*
 * Checks the role's read, write or named-action permissions, allowing cached answers for read and
 * write.
 */
namespace VideoOS.Plugins.Common.Permission
{
    public interface IRolePermissionProvider
    {
        bool IsAllowedToRead(bool useCachedValue = false);
        bool IsAllowedToWrite(bool useCachedValue = false);
        bool IsAllowedTo(string actionId);
    }
}

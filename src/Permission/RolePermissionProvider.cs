using System;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Plugins.Common.Platform;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.Permission
{
    /// <summary>
    /// Check for read and write permissions and cache the result
    /// </summary>
    public class RolePermissionProvider : IRolePermissionProvider
    {
        /// <summary>
        /// Read permission id
        /// </summary>
        public const string ReadPermissionId = Actions.View;
        /// <summary>
        /// Write permission id
        /// </summary>
        public const string WritePermissionId = Actions.Manage;

        private readonly Guid _pluginId;
        private readonly IPlatformProvider _platformProvider;
        private readonly ISecurityAccessWrapper _securityAccessWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="RolePermissionProvider"/> class.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="securityAccessWrapper">The security access wrapper.</param>
        /// <param name="platformProvider">The platform provider.</param>
        public RolePermissionProvider(Guid pluginId, [NotNull] ISecurityAccessWrapper securityAccessWrapper, [NotNull] IPlatformProvider platformProvider )
        {
            _securityAccessWrapper = securityAccessWrapper;
            _platformProvider = platformProvider;
            _pluginId = pluginId;
        }

        /// <summary>
        /// Determines whether this plugin is allowed to read.
        /// </summary>
        /// <param name="useCachedValue">if set to <c>true</c> [use cached value].</param>
        /// <returns></returns>
        public bool IsAllowedToRead( bool useCachedValue = false)
        {
            // By default the check runs on every call and refreshes the cache; only useCachedValue
            // true with a stored value skips it.
            if (!useCachedValue || !_isAllowedToReadCache.HasValue)
            {
                _isAllowedToReadCache = IsAllowedTo(ReadPermissionId);
            }

            return _isAllowedToReadCache.Value;
        }
        
        /// <summary>
        /// Determines whether this plugin is allowed to write/modify.
        /// </summary>
        /// <param name="useCachedValue">if set to <c>true</c> [use cached value].</param>
        /// <returns></returns>
        public bool IsAllowedToWrite( bool useCachedValue = false)
        {
            // Same rule as the read check, with a cache kept separately from it.
            if (!useCachedValue || !_isAllowedToWriteCache.HasValue)
            {
                _isAllowedToWriteCache = IsAllowedTo(WritePermissionId);
            }

            return _isAllowedToWriteCache.Value;
        }
        private bool? _isAllowedToReadCache;
        private bool? _isAllowedToWriteCache;

        /// <summary>
        /// Check will return true if the given Action is defined for given plugin in role settings
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <returns></returns>
        public bool IsAllowedTo(string actionId)
        {
            // The plugin is checked as an item whose object id and kind are both the plugin id,
            // under the master site's server.
            var item = new Item(_platformProvider.EnvironmentManager.MasterSite.ServerId, Guid.Empty, _pluginId, string.Empty, FolderType.No, _pluginId);
            try
            {
                // Permission is signalled only by the absence of an exception; any exception means
                // denied.
                _securityAccessWrapper.CheckPermission( item, actionId);
            }
            catch (NotAuthorizedMIPException e)
            {
                // Both branches log and deny; the first only separates an authorization failure
                // from other errors.
                _platformProvider.EnvironmentManager.Log(nameof(RolePermissionProvider), true, nameof(IsAllowedTo), $"Error checking {actionId} permission on {_pluginId}", e);
                return false;
            }
            catch (Exception e) 
            {
                _platformProvider.EnvironmentManager.Log(nameof(RolePermissionProvider), true, nameof(IsAllowedTo), $"Error checking {actionId} permission on {_pluginId}", e);
                return false;
            }

            // Reaching here means CheckPermission returned without throwing.
            return true;
        }
    }
}

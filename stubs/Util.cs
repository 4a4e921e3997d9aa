// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Role permissions of the current user. Nothing is granted until the host grants it.
    /// </summary>
    public static class SecurityAccess
    {
        private static readonly HashSet<(Guid, string)> _granted = new HashSet<(Guid, string)>();

        /// <summary>
        /// Grants the action on the object with the given id; called by the host.
        /// </summary>
        public static void Grant(Guid objectId, string actionId)
        {
            lock (_granted)
            {
                _granted.Add((objectId, actionId));
            }
        }

        /// <summary>
        /// Returns when the action is granted on the item's object id, else throws.
        /// </summary>
        public static void CheckPermission(Item item, string actionId)
        {
            lock (_granted)
            {
                if (!_granted.Contains((item.FQID.ObjectId, actionId)))
                {
                    throw new NotAuthorizedMIPException($"{actionId} is not granted on {item.FQID.ObjectId}");
                }
            }
        }
    }

    /// <summary>
    /// Thrown when the current user lacks a permission.
    /// </summary>
    public class NotAuthorizedMIPException : Exception
    {
        public NotAuthorizedMIPException(string message) : base(message)
        {
        }
    }
}

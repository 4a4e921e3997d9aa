/*
 * Builds a flat list of camera device entries from the platform configuration, each carrying the
 * user-defined group path it sits under. GetDeviceEntries walks every camera item tree through
 * GetChildDevices, which writes the slash-joined path of enclosing user-defined folders onto each
 * leaf item's properties. MergeDuplicateDevices then folds items that share an FQID into one,
 * joining their paths with " | ", and the merged items become DeviceEntry objects.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Plugins.Common.Settings;

namespace VideoOS.Plugins.Common
{
    /// <summary>
    /// A cameras entry provider
    /// </summary>
    public class CamerasEntryProvider : IDevicesEntryProvider
    {
        private const string GroupNamePropertyName = "GroupName";

        /// <summary>
        /// Gets the device entries.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<DeviceEntry> GetDeviceEntries()
        {
            var devices = Configuration.Instance
                .GetItemsByKind(Kind.Camera)
                .SelectMany(item => GetChildDevices(item))
                .ToList();
            
            devices = MergeDuplicateDevices(devices).ToList();

            return devices.Select(deviceItem => new DeviceEntry(deviceItem.FQID.ObjectId, deviceItem.Name, deviceItem.Properties[GroupNamePropertyName]));
        }

        private static IEnumerable<Item> GetChildDevices(Item item, string groupPath = null)
        {
            var result = new List<Item>();

            // Device
            if (item.FQID.FolderType == FolderType.No)
            {
                // The path is stored on the item itself so GetDeviceEntries can read it back; it
                // stays null for a device not beneath any user-defined folder.
                item.Properties.Add(GroupNamePropertyName, groupPath);
                
                result.Add(item);
            }
            // Node
            else if (item.HasChildren != HasChildren.No)
            {
                // Update groupPath if it is a Group node
                if (item.FQID.FolderType == FolderType.UserDefined)
                {
                    if (groupPath == null)
                    {
                        groupPath = item.Name;
                    }
                    else
                    {
                        // Nested folders build the path top-down, e.g. folder "Site" holding
                        // "Floor1" gives "Site/Floor1".
                        groupPath = $"{groupPath}/{item.Name}";
                    }
                }

                // Each child receives this node's path by value, so sibling folders never see each
                // other's names.
                var itemChildren = item.GetChildren()
                    .SelectMany(child => GetChildDevices(child, groupPath));
                
                result.AddRange(itemChildren);
            }

            return result;
        }

        private static IEnumerable<Item> MergeDuplicateDevices(IEnumerable<Item> items)
        {
            var result = new List<Item>();

            foreach (var item in items)
            {
                // The first occurrence of a device is kept and later ones only add their group
                // path to it.
                var existing = result.FirstOrDefault(x => x.FQID == item.FQID);
                
                if (existing != null)
                {
                    // A device under "Site/Floor1" and also under "Lobby" ends up with
                    // "Site/Floor1 | Lobby"; a null path joins as an empty piece.
                    existing.Properties[GroupNamePropertyName] = existing.Properties[GroupNamePropertyName] + " | " + item.Properties[GroupNamePropertyName];
                }
                else
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }
}

// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
// The host (the example or a test) sets up the camera tree, the environment type and the grants.
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    /// <summary>
    /// Identifies a server; passed around only.
    /// </summary>
    public class ServerId
    {
    }

    public enum FolderType
    {
        No,
        UserDefined
    }

    public enum HasChildren
    {
        No,
        Yes
    }

    public enum EnvironmentType
    {
        SmartClient,
        Administration
    }

    /// <summary>
    /// Kinds of items.
    /// </summary>
    public static class Kind
    {
        public static readonly Guid Camera = new Guid("0fe9a695-04fa-42ba-a8b8-da57f9fbd4a2");
        public static readonly Guid Server = new Guid("ea595653-ad9a-49c1-ac34-596e8dbf7a12");
    }

    /// <summary>
    /// Full id of an item. Two ids are equal when they name the same thing: server, object id and kind.
    /// </summary>
    public class FQID : IEquatable<FQID>
    {
        public FQID(ServerId serverId, Guid parentId, Guid objectId, FolderType folderType, Guid kind)
        {
            ServerId = serverId;
            ObjectId = objectId;
            FolderType = folderType;
            Kind = kind;
        }

        public ServerId ServerId { get; }
        public Guid ObjectId { get; }
        public FolderType FolderType { get; }
        public Guid Kind { get; }

        public bool Equals(FQID other)
        {
            return !(other is null) && ServerId == other.ServerId && ObjectId == other.ObjectId && Kind == other.Kind;
        }

        public override bool Equals(object obj) => Equals(obj as FQID);

        public override int GetHashCode() => ObjectId.GetHashCode() ^ Kind.GetHashCode();

        public static bool operator ==(FQID left, FQID right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(FQID left, FQID right) => !(left == right);
    }

    /// <summary>
    /// A configuration item: a device, a group or a plugin's own configuration.
    /// </summary>
    public class Item
    {
        public Item()
        {
        }

        public Item(ServerId serverId, Guid parentId, Guid objectId, string name, FolderType folderType, Guid kind)
        {
            FQID = new FQID(serverId, parentId, objectId, folderType, kind);
            Name = name;
        }

        public FQID FQID { get; set; }
        public string Name { get; set; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The child items; the host adds them.
        /// </summary>
        public List<Item> Children { get; } = new List<Item>();

        public HasChildren HasChildren => Children.Count > 0 ? HasChildren.Yes : HasChildren.No;

        public List<Item> GetChildren() => Children;
    }

    /// <summary>
    /// The configuration of the site: top-level items and the plugins' stored configuration items.
    /// </summary>
    public class Configuration
    {
        private readonly Dictionary<Guid, List<Item>> _itemConfigurations = new Dictionary<Guid, List<Item>>();

        public static Configuration Instance { get; } = new Configuration();

        /// <summary>
        /// The top-level items of every kind; the host adds them.
        /// </summary>
        public List<Item> Items { get; } = new List<Item>();

        public List<Item> GetItemsByKind(Guid kind)
        {
            return Items.Where(item => item.FQID.Kind == kind).ToList();
        }

        /// <summary>
        /// Stores a plugin's configuration item, replacing the one with the same object id and kind.
        /// </summary>
        public void StoreItemConfiguration(Guid pluginId, Item item)
        {
            lock (_itemConfigurations)
            {
                if (!_itemConfigurations.TryGetValue(pluginId, out var items))
                {
                    _itemConfigurations[pluginId] = items = new List<Item>();
                }

                items.RemoveAll(x => x.FQID == item.FQID);
                items.Add(item);
            }
        }

        public List<Item> GetItemConfigurations(Guid pluginId, Item parent, Guid kind)
        {
            lock (_itemConfigurations)
            {
                return _itemConfigurations.TryGetValue(pluginId, out var items)
                    ? items.Where(x => x.FQID.Kind == kind).ToList()
                    : new List<Item>();
            }
        }

        /// <summary>
        /// Nothing is sent to a server here, so a mass update has nothing to hold back.
        /// </summary>
        public void BeginMassUpdate()
        {
        }

        public void EndMassUpdate()
        {
        }
    }

    /// <summary>
    /// Receives a posted message.
    /// </summary>
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);

    /// <summary>
    /// The plugin's environment: its site, its application, licences and messages.
    /// </summary>
    public class EnvironmentManager
    {
        private readonly List<Registration> _receivers = new List<Registration>();

        public static EnvironmentManager Instance { get; } = new EnvironmentManager();

        public FQID MasterSite { get; } = new FQID(new ServerId(), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Server);

        /// <summary>
        /// The application the plugin runs in; set by the host.
        /// </summary>
        public EnvironmentType EnvironmentType { get; set; }

        public LicenseManager LicenseManager { get; } = new LicenseManager();

        public object RegisterReceiver(MessageReceiver handler, MessageIdFilter filter)
        {
            var registration = new Registration { Handler = handler, Filter = filter };
            lock (_receivers)
            {
                _receivers.Add(registration);
            }

            return registration;
        }

        public void UnRegisterReceiver(object registration)
        {
            lock (_receivers)
            {
                _receivers.Remove(registration as Registration);
            }
        }

        /// <summary>
        /// Hands the message to every receiver whose filter names its message id.
        /// </summary>
        public void PostMessage(Message message)
        {
            List<Registration> receivers;
            lock (_receivers)
            {
                receivers = _receivers.Where(x => x.Filter.MessageId == message.MessageId).ToList();
            }

            foreach (var receiver in receivers)
            {
                receiver.Handler(message, null, null);
            }
        }

        public void Log(string source, bool error, string method, string text, Exception ex)
        {
            Console.Error.WriteLine($"{(error ? "Error" : "Info")} {source}.{method}: {text}{(ex == null ? "" : ": " + ex.Message)}");
        }

        private class Registration
        {
            public MessageReceiver Handler;
            public MessageIdFilter Filter;
        }
    }

    /// <summary>
    /// The client application; only handed out.
    /// </summary>
    public class ClientControl
    {
        public static ClientControl Instance { get; } = new ClientControl();
    }
}

// Plays a plugin and the platform that hosts it (through the stand-ins in stubs/), and runs every job
// of the library once, printing one labelled result for each.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Log;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Plugins.Common;
using VideoOS.Plugins.Common.AuditLog;
using VideoOS.Plugins.Common.License;
using VideoOS.Plugins.Common.OEM;
using VideoOS.Plugins.Common.Permission;
using VideoOS.Plugins.Common.Platform;
using VideoOS.Plugins.Common.Settings;

// 1. The plugin
var plugin = ExamplePlugin.Info;
// ExamplePlugin.Info supplies every id and name the later steps pass to the library, so the stored
// configuration, permissions and licence all key on the same plugin id.
Console.WriteLine($"Plugin: {plugin.Name} ({plugin.Id}), licence type {plugin.LicenseType}, configuration {plugin.ConfigurationName} ({plugin.ConfigurationKind})");

// 2. Camera list: the host's camera tree, with the entrance camera in two groups
var lobby = Guid.NewGuid();
var entrance = Guid.NewGuid();
// Both groups are top-level items of Kind.Camera, so Configuration.GetItemsByKind(Kind.Camera)
// returns them, and the cameras sit only in their Children.
Configuration.Instance.Items.Add(ExampleHost.Group("Building A",
    ExampleHost.Group("Floor 1", ExampleHost.Camera(lobby, "Lobby"), ExampleHost.Camera(entrance, "Entrance"))));
// This second Entrance item has the same server, object id and kind as the first, so the two
// compare equal as FQIDs; the camera-list test expects such a camera once, with its group paths
// joined by " | ".
Configuration.Instance.Items.Add(ExampleHost.Group("Outdoor", ExampleHost.Camera(entrance, "Entrance")));
foreach (var device in new CamerasEntryProvider().GetDeviceEntries())
{
    Console.WriteLine($"Camera: {device.DeviceId} {device.DeviceName} in {device.GroupName}");
}

// 3. New configuration, stored by the plugin
var configuration = new ExampleConfiguration(Guid.NewGuid()) { RetentionDays = 30 };
// The constructor and the setter both count as changes before any save; the configuration test
// expects PluginId, BundleId and RetentionDays here.
Console.WriteLine($"New configuration: HasChanges {configuration.HasChanges}, ModifiedProperties {string.Join(", ", configuration.ModifiedProperties)}");
Configuration.Instance.StoreItemConfiguration(plugin.Id, configuration.Item);
// Storing does not reset change tracking; ItemSaved does, so it comes after the store and is
// skipped if the store throws.
configuration.ItemSaved();
Console.WriteLine($"Saved configuration: HasChanges {configuration.HasChanges}");

// 4. Read back
foreach (var stored in new ExampleConfigurationProvider().GetPluginConfiguration(plugin.Id, plugin.ConfigurationKind))
{
    // Each stored item of the configuration kind comes back through ExampleConfigurationProvider
    // as an ExampleConfiguration, whose GetReportProperties gives this pair.
    var report = string.Join(", ", stored.ReportProperties.Select(x => $"{x.Key}={x.Value}"));
    Console.WriteLine($"Read back: plugin {stored.PluginId}, bundle {stored.BundleId}, {stored.Item.Name}: {report}");
}

// 5. Audit log
var loggerProvider = new LoggerProvider(plugin.Name);
loggerProvider.Initialize();
var auditLogger = new ExampleAuditLogger(loggerProvider, new StringResourceReader(ExamplePlugin.AuditMessages));
await auditLogger.WriteAuditLogEntryAsync(ExampleAuditLogger.ConfigurationSaved, new Dictionary<string, string> { ["Name"] = plugin.ConfigurationName });
await auditLogger.WriteAuditLogEntryAsync(ExampleAuditLogger.ConfigurationRead, new Dictionary<string, string>());
// The audit test expects 14 dictionaries, one per culture, registered once however many entries
// are written.
Console.WriteLine($"Audit log: {LogClient.Instance.Dictionaries.Count} dictionaries registered");
foreach (var entry in LogClient.Instance.AuditEntries)
{
    Console.WriteLine($"Audit entry: {entry.Text}");
}

// 6. OEM names
IOemResourcesController oem = new OemResourcesController();
Console.WriteLine($"OEM names: {oem.COMMON_SMARTCLIENT_APPNAME}; {oem.ManagerApplicationName}; {oem.SmartClientProductName}; " +
                  $"{oem.SmartClientProductNameShort}; {oem.ManufacturerName}; {oem.ProductNameWithoutCompany}");

// 7. Permissions: the host grants the plugin read access only
SecurityAccess.Grant(plugin.Id, Actions.View);
var platform = new PlatformProvider();
var permissions = new RolePermissionProvider(plugin.Id, new SecurityAccessWrapper(), platform);
Console.WriteLine($"Permissions: read {permissions.IsAllowedToRead()}, write {permissions.IsAllowedToWrite()}");

// 8. Licence, behind the licence server's refusal
var licenseWrapper = new LicenseWrapper(platform);
var license = new PluginLicenseReader(plugin.Id, plugin.LicenseType, licenseWrapper, platform);
license.Init();
Console.WriteLine($"Licence: licensed {license.IsLicensed}, maximum {license.MaximumDevices}, available {license.AvailableDevicesNumber}, " +
                  $"trial {license.TrialDevicesNumber}, active {license.ActiveDevicesNumber}, licensed devices {license.GetLicensedDevices().Count()}");
// PostMessage synchronously calls every receiver whose filter names this message id, so whatever
// the reader registered for a licence change has run before the next line reads IsLicensed.
EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.LicenseChangedIndication));
Console.WriteLine($"Licence after a change notice: licensed {license.IsLicensed}");
license.Close();

// 9. Save a reservation of both cameras: the management client only
var reservation = new LicenseInformation
{
    PluginId = plugin.Id,
    LicenseType = plugin.LicenseType,
    ItemIdentifications = new Collection<LicenseItem>
    {
        new LicenseItem { Id = lobby.ToString(), Name = "Lobby" },
        new LicenseItem { Id = entrance.ToString(), Name = "Entrance" }
    }
};
// Outside Administration the wrapper refuses the reservation with PlatformNotSupportedException,
// which the catch below reports.
EnvironmentManager.Instance.EnvironmentType = EnvironmentType.SmartClient;
try
{
    licenseWrapper.SaveLicenseInformation(reservation);
}
catch (PlatformNotSupportedException e)
{
    Console.WriteLine($"Reservation outside Administration: {e.Message}");
}
EnvironmentManager.Instance.EnvironmentType = EnvironmentType.Administration;
licenseWrapper.SaveLicenseInformation(reservation);
var reserved = EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(plugin.Id, plugin.LicenseType);
Console.WriteLine($"Reservation in Administration: {string.Join(", ", reserved.ItemIdentifications.Select(x => $"{x.Name} {x.Id}"))}");

/// <summary>
/// The example plugin's identity and resources.
/// </summary>
public static class ExamplePlugin
{
    public static readonly PluginInfo Info = new PluginInfo(new Guid("c762a804-6f27-4954-bdb2-28b5c2921035"), "Example plugin",
        "ExampleLicense", new Guid("f4189143-7fc9-4e81-9d82-1cf07ebc6062"), "Example settings");

    /// <summary>
    /// The audit texts are looked up in the resource set named Example.AuditMessages in this
    /// assembly; the audit test expects English texts from it.
    /// </summary>
    public static readonly ResourceManager AuditMessages = new ResourceManager("Example.AuditMessages", typeof(ExamplePlugin).Assembly);
}

/// <summary>
/// How the host builds its camera tree.
/// </summary>
public static class ExampleHost
{
    public static Item Camera(Guid id, string name)
    {
        // FQID ignores the parent id, and every camera shares the master site's ServerId, so two
        // cameras made with one id compare equal.
        return new Item(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, id, name, FolderType.No, Kind.Camera);
    }

    public static Item Group(string name, params Item[] children)
    {
        // A group is also of Kind.Camera; it differs from a camera by its UserDefined folder type
        // and a fresh object id on every call.
        var group = new Item(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, Guid.NewGuid(), name, FolderType.UserDefined, Kind.Camera);
        group.Children.AddRange(children);
        return group;
    }
}

/// <summary>
/// The example plugin's configuration: one setting of its own.
/// </summary>
public class ExampleConfiguration : PluginConfiguration
{
    private const string RetentionDaysKey = "RetentionDays";

    public ExampleConfiguration(Guid bundleId)
        : base(ExamplePlugin.Info.Id, bundleId, ExamplePlugin.Info.ConfigurationKind)
    {
    }

    /// <summary>
    /// The configuration test expects FormatException when the wrapped item lacks the ids.
    /// </summary>
    public ExampleConfiguration(Item item)
        : base(item)
    {
    }

    public int RetentionDays
    {
        // With no stored value the getter yields 7; a stored value that is not an integer makes
        // int.Parse throw FormatException.
        get => int.Parse(GetProperty(RetentionDaysKey, "7"));
        // After a save, writing the value already held records no change, while 31 after 30 does,
        // as the configuration test shows.
        set => SetProperty(RetentionDaysKey, value);
    }

    protected override string GetName() => ExamplePlugin.Info.ConfigurationName;

    protected override Dictionary<string, string> GetReportProperties()
    {
        return new Dictionary<string, string> { ["Retention days"] = RetentionDays.ToString() };
    }
}

public class ExampleConfigurationProvider : ConfigurationProvider
{
    protected override PluginConfiguration CreatePluginConfiguration(Item item) => new ExampleConfiguration(item);
}

public class ExampleAuditLogger : AuditLogger
{
    public const string ConfigurationSaved = nameof(ConfigurationSaved);
    public const string ConfigurationRead = nameof(ConfigurationRead);

    public ExampleAuditLogger(ILoggerProvider loggerProvider, IStringResourceReader resourceReader)
        : base(loggerProvider, resourceReader)
    {
    }

    protected override LogMessagesInfo GetLogMessagesInfo()
    {
        // Both declared message ids are listed here; the audit test writes each once and expects a
        // text for both.
        return new LogMessagesInfo("ExampleAudit", "AuditCategory", ExamplePlugin.Info.Id.ToString(), ExamplePlugin.Info.Name, "1.0",
            new List<string> { ConfigurationSaved, ConfigurationRead });
    }
}

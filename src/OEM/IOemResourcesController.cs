/*
 * Provides branding names for products, applications and the manufacturer, each marked NotNull so
 * that callers can use them without null checks.
 */
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.OEM
{
    public interface IOemResourcesController
    {
        [NotNull]
        string COMMON_SMARTCLIENT_APPNAME { get; }
        [NotNull]
        string ManagerApplicationName { get; }
        [NotNull]
        string SmartClientProductName { get; }
        [NotNull]
        string SmartClientProductNameShort { get; }
        [NotNull]
        string ManufacturerName { get; }
        [NotNull]
        string ProductNameWithoutCompany { get; }
    }
}

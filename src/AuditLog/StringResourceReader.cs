/*
 * Adapts a ResourceManager to IStringResourceReader, looking strings up in the culture the caller
 * passes instead of the current UI culture.
 */
using System.Globalization;
using System.Resources;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Plugins.Common.AuditLog
{
    public sealed class StringResourceReader : IStringResourceReader
    {
        private readonly ResourceManager _resourceManager;

        public StringResourceReader([NotNull]ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        public string GetString(string name, CultureInfo culture)
        {
            // ResourceManager falls back through parent cultures to the neutral resources and
            // returns null when no resource has the name.
            return _resourceManager.GetString(name, culture);
        }
    }
}

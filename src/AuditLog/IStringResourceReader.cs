/*
 * Looks up a named string for an explicit culture, used to localize audit messages.
 */
using System.Globalization;

namespace VideoOS.Plugins.Common.AuditLog
{
    public interface IStringResourceReader
    {
        string GetString(string name, CultureInfo culture);
    }
}

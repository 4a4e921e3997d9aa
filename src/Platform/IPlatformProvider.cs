/*
 * Exposes the platform's client control, configuration and environment manager through a single
 * injectable interface.
 */
using VideoOS.Platform;

namespace VideoOS.Plugins.Common.Platform
{
    public interface IPlatformProvider
    {
        ClientControl ClientControl { get; }
        Configuration Configuration { get; }
        EnvironmentManager EnvironmentManager { get; }
    }
}

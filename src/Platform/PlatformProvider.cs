using VideoOS.Platform;

namespace VideoOS.Plugins.Common.Platform
{
    /// <summary>
    /// Platform nonstatic wrappers
    /// </summary>
    public class PlatformProvider : IPlatformProvider
    {
        /// <summary>
        /// Gets the client control.
        /// </summary>
        /// <value>
        /// The client control.
        /// </value>
        public ClientControl ClientControl => ClientControl.Instance;

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public Configuration Configuration => Configuration.Instance;

        /// <summary>
        /// Gets the environment manager.
        /// </summary>
        /// <value>
        /// The environment manager.
        /// </value>
        public EnvironmentManager EnvironmentManager => EnvironmentManager.Instance;
    }
}

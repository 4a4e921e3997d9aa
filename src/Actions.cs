namespace VideoOS.Plugins.Common
{
    /// <summary>
    /// Standard actions
    /// </summary>
    public class Actions
    {
        /// <summary>
        /// Read permission id
        /// </summary>
        public const string View = "GENERIC_READ";
        /// <summary>
        /// Write permission id
        /// </summary>
        public const string Manage = "GENERIC_WRITE";
    }
}

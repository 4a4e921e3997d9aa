using System;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Plugins.Common.OEM
{
    /// <summary>
    /// Produces Oem resources resources.xml from <see cref="AppDomain.RelativeSearchPath"/>
    /// </summary>
    public class OemResourcesController : IOemResourcesController
    {
        /// <summary>
        /// The file is loaded once per process on first use; if loading fails, Lazy caches the
        /// exception and later reads throw it again.
        /// </summary>
        private static readonly Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
        {
            var resDoc = new XmlDocument();
            resDoc.Load(ResourceFilePath);
            return new OemResourcePackage(resDoc);
        });
        private const string ResourceFileName = "resources.xml";

        /// <summary>
        /// COMMON_SMARTCLIENT_APPNAME
        /// </summary>
        public string COMMON_SMARTCLIENT_APPNAME => GetResourceString(nameof(COMMON_SMARTCLIENT_APPNAME));
        /// <summary>
        /// ManagerApplicationName
        /// </summary>
        public string ManagerApplicationName => GetResourceString(nameof(ManagerApplicationName));
        /// <summary>
        /// SmartClientProductName
        /// </summary>
        public string SmartClientProductName => GetResourceString(nameof(SmartClientProductName));
        /// <summary>
        /// SmartClientProductNameShort
        /// </summary>
        public string SmartClientProductNameShort => GetResourceString(nameof(SmartClientProductNameShort));
        /// <summary>
        /// Manufacturer
        /// </summary>
        public string ManufacturerName => GetResourceString("Manufacturer");
        /// <summary>
        /// ProductNameWithoutCompany
        /// </summary>
        public string ProductNameWithoutCompany => GetResourceString(nameof(ProductNameWithoutCompany));

        private static string ResourceFilePath 
        {
            get
            {
                // Assembly.GetEntryAssembly() can return null in some hosts, for example unmanaged
                // ones, and then this line throws.
                var applicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                if (!File.Exists(Path.Combine(applicationPath, ResourceFileName)))
                {
                    // RelativeSearchPath can hold several paths separated by semicolons: the first that
                    // holds the file is taken. When none does, the last one is, and the missing file
                    // shows up as an error from XmlDocument.Load.
                    applicationPath = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(AppDomain.CurrentDomain.RelativeSearchPath))
                    {
                        foreach (var searchPath in AppDomain.CurrentDomain.RelativeSearchPath.Split(';'))
                        {
                            if (Path.IsPathRooted(searchPath))
                            {
                                applicationPath = searchPath;
                            }
                            else
                            {
                                // A relative search path is resolved against the base directory.
                                applicationPath = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, searchPath)).FullName;
                            }
                            if (File.Exists(Path.Combine(applicationPath, ResourceFileName)))
                            {
                                break;
                            }
                        }
                    }
                }
                return Path.Combine(applicationPath, ResourceFileName);
            }
        }

        /// <summary>
        /// Gets the resource string associated with the specified resource name.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <returns>The resource string associated with the specified resource name, or null if the resource value is not a string.</returns>
        protected static string GetResourceString(string name = "")
        {
            // A resource whose value is not a string gives null.
            return _oemResourcePackage.Value.GetResourceItem(name).ResourceValueAsObject as string;
        }
    }
}

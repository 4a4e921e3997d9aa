// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// The host's branding values, read from an XML document of &lt;resource name="..."&gt;value&lt;/resource&gt;.
    /// </summary>
    public class OemResourcePackage
    {
        private readonly XmlDocument _document;

        public OemResourcePackage(XmlDocument document)
        {
            _document = document;
        }

        public OemResourceItem GetResourceItem(string name)
        {
            foreach (XmlElement element in _document.GetElementsByTagName("resource"))
            {
                if (element.GetAttribute("name") == name)
                {
                    return new OemResourceItem(element.InnerText);
                }
            }

            return new OemResourceItem(null);
        }
    }

    /// <summary>
    /// One branding value; null when the name is not in the file.
    /// </summary>
    public class OemResourceItem
    {
        public OemResourceItem(object value)
        {
            ResourceValueAsObject = value;
        }

        public object ResourceValueAsObject { get; }
    }
}

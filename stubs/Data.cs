// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
namespace VideoOS.Platform.Data
{
    /// <summary>
    /// An event group; only named by PluginInfo.
    /// </summary>
    public class EventGroup
    {
    }

    /// <summary>
    /// An event type; only named by PluginInfo.
    /// </summary>
    public class EventType
    {
    }
}

// Stands in for the platform SDK: a small replacement written for this library, not the maker's code.
namespace VideoOS.Platform.Messaging
{
    public class Message
    {
        public Message(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; }
    }

    /// <summary>
    /// Lets a receiver through only the messages with this id.
    /// </summary>
    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; }
    }

    public static class MessageId
    {
        public static class System
        {
            public const string LicenseChangedIndication = "System.LicenseChangedIndication";
            public const string LicenseAutomaticUpdateRequest = "System.LicenseAutomaticUpdateRequest";
        }
    }
}

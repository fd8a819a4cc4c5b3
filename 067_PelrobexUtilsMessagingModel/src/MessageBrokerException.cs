#nullable enable
using System;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A message broker could not be reached, configured or used.
    /// </summary>
    public class MessageBrokerException : Exception
    {
        public MessageBrokerException(string message) : base(message)
        {
        }

        public MessageBrokerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A message body could not be read as the requested type.
    /// </summary>
    public class UnreadableMessageException : MessageBrokerException
    {
        public UnreadableMessageException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

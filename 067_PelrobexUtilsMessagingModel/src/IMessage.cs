#nullable enable
using System;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A message of a queue, with a body of type T. Messages made by a message factory are filled
    /// through the setters before they are sent; a message received from a broker may be read-only.
    /// </summary>
    public interface IMessage<T>
    {
        T? Body { get; set; }

        /// <summary>
        /// Given by the queue when the message is sent.
        /// </summary>
        string? Id { get; }

        string? CorrelationId { get; set; }

        string? Label { get; set; }

        /// <summary>
        /// Name of the queue that replies go to.
        /// </summary>
        string? ReplyTo { get; }

        IMessageQueue ResponseQueue { get; set; }

        TimeSpan TimeToBeReceived { get; set; }

        bool UseJournalQueue { get; set; }
    }
}

/*
 * A plain settable message whose body comes from the constructor. ReplyTo is not stored but read
 * from the response queue's name.
 */
#nullable enable
using System;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A message to send through a broker queue or topic.
    /// </summary>
    public class Message<T> : IMessage<T>
    {
        public Message(T body)
        {
            Body = body;
        }

        public T? Body { get; set; }

        public string? Id { get; set; }

        public string? CorrelationId { get; set; }

        public string? Label { get; set; }

        public string? ReplyTo => ResponseQueue?.Name;

        /// <summary>
        /// null! only silences the nullable warning. ReplyTo stays null until a queue is set.
        /// </summary>
        public IMessageQueue ResponseQueue { get; set; } = null!;

        public TimeSpan TimeToBeReceived { get; set; }

        public bool UseJournalQueue { get; set; }
    }
}

/*
 * Wraps a message that has already been received so it can be handled through IReceivedMessage.
 * Every property reads and writes the wrapped message, and the acknowledgement calls do no queue
 * work.
 */
#nullable enable
using Pelrobex.Utils.Messaging.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Message reçu par <see cref="MSMQMessageQueue.ReceiveAsync{T}"/> : MSMQ l'a déjà retiré de la file, l'acquittement
    /// ne fait rien ; il n'y a pas de remise en file.
    /// </summary>
    public class MSMQReceivedMessage<T> : IReceivedMessage<T>
    {
        /// <summary>
        /// Property changes land on this wrapped instance, so any other holder of it sees them.
        /// </summary>
        private readonly IMessage<T> _message;

        public MSMQReceivedMessage(IMessage<T> message)
        {
            _message = message;
        }

        public T? Body { get => _message.Body; set => _message.Body = value; }
        public string? Id => _message.Id;
        public string? CorrelationId { get => _message.CorrelationId; set => _message.CorrelationId = value; }
        public string? Label { get => _message.Label; set => _message.Label = value; }
        public string? ReplyTo => _message.ReplyTo;
        public IMessageQueue ResponseQueue { get => _message.ResponseQueue; set => _message.ResponseQueue = value; }
        public TimeSpan TimeToBeReceived { get => _message.TimeToBeReceived; set => _message.TimeToBeReceived = value; }
        public bool UseJournalQueue { get => _message.UseJournalQueue; set => _message.UseJournalQueue = value; }
        /// <summary>
        /// Constant false, because nothing here tracks deliveries.
        /// </summary>
        public bool Redelivered => false;

        public Task AckAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

        /// <summary>
        /// Throws NotSupportedException whatever requeue is, so callers cannot reject or requeue a
        /// message of this type.
        /// </summary>
        public Task NackAsync(bool requeue, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }
}

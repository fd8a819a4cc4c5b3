/*
 * Declares a queue that sends typed messages and takes them back by waiting, by id, by name lookup
 * or by polling. Because it extends IMessageSystemEntity, each queue also exposes the message
 * system it belongs to. It extends IMessageSender as well as declaring its own Send overloads.
 */
#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Pelrobex.Utils.Messaging.Model
{
    using System;
    using System.Threading;

    public interface IMessageQueue : IMessageSystemEntity, IMessageSender
    {
        void Send<T>(IMessage<T> message);
        void Send<T>(T body);

        /// <summary>
        /// The default wait is UInt32.MaxValue converted to a double, and the implementation
        /// decides its unit.
        /// </summary>
        Task<IMessage<T>> Receive<T>(double waitTime = UInt32.MaxValue);
        Task<IMessage<T>> Peek<T>(double waitTime = UInt32.MaxValue);

        List<string> GetMatchingMessageByName(string messageIdentifier);

        /// <summary>
        /// A nullable return means a lookup by id may yield null.
        /// </summary>
        IMessage<T>? PeekById<T>(string id, TimeSpan timeOut);

        IMessage<T>? ReceiveById<T>(string id, TimeSpan timeOut);

        List<IMessage<T>> GetAllMessages<T>();

        IMessage<T>? ReceiveById<T>(string id);

        void Close();

        /// <summary>
        /// receiveMode is ReceiveMode.Peek or ReceiveMode.Pop.
        /// </summary>
        Task<IMessage<T>?> PollListenQueueForMessage<T>(CancellationToken ct, string messageIdentifier, ReceiveMode receiveMode);

        /// <summary>
        /// Broker queues: the message taken stays unsettled until it is acknowledged. Both
        /// return null when nothing arrives within the timeout.
        /// </summary>
        Task<IReceivedMessage<T>?> ReceiveAsync<T>(TimeSpan timeout, CancellationToken cancellationToken = default);

        Task<IMessage<T>?> PeekAsync<T>(TimeSpan timeout, CancellationToken cancellationToken = default);
    }
}

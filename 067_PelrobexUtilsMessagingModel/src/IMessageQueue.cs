#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Pelrobex.Utils.Messaging.Model
{
    using System;
    using System.Threading;

    public interface IMessageQueue : IMessageSystemEntity
    {
        void Send<T>(IMessage<T> message);
        void Send<T>(T body);

        /// <summary>
        /// The default wait is UInt32.MaxValue as a double; units are set by the implementation.
        /// </summary>
        Task<IMessage<T>> Receive<T>(double waitTime = UInt32.MaxValue);
        Task<IMessage<T>> Peek<T>(double waitTime = UInt32.MaxValue);

        /// <summary>
        /// Returns identifiers as strings, not messages.
        /// </summary>
        List<string> GetMatchingMessageByName(string messageIdentifier);

        IMessage<T>? PeekById<T>(string id, TimeSpan timeOut);

        IMessage<T>? ReceiveById<T>(string id, TimeSpan timeOut);

        List<IMessage<T>> GetAllMessages<T>();

        /// <summary>
        /// Overload with no timeout argument, unlike the TimeSpan variant above.
        /// </summary>
        IMessage<T>? ReceiveById<T>(string id);

        void Close();

        /// <summary>
        /// The nullable result allows a poll that ends without a message, e.g. on cancellation.
        /// </summary>
        Task<IMessage<T>?> PollListenQueueForMessage<T>(CancellationToken ct, string messageIdentifier, ReceiveMode receiveMode);
    }
}

/*
 * Gives a job the request context waiting for it on a queue and sends the job's result back to the
 * requester. The HttpListenerContext getter fetches lazily: when the store says nothing has been
 * fetched, it calls Refresh, which blocks until a message labelled with the identifier arrives.
 * Commit sends the stored body to the response queue named in the request, under the same label
 * and with the request id as correlation id. That reply is what
 * MessageQueueHttpClient.GetReplyMessage waits for.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Pelrobex.Utils;
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;
    using System.Threading.Tasks;

    public class MesssageQueueHttpContextFactory : IHttpListenerContextFactory
    {
        /// <summary>
        /// Default seconds per poll attempt.
        /// </summary>
        private const int RECEIVE_TIME_OUT_SEC = 30;

        private readonly IMessageSystem _messageSystem;
        private readonly IMessageQueueNameProvider _queueNameProvider;
        private readonly IMessageQueue _receiveQueue;
        private readonly IMesssageQueueHttpContextStore _messageStore;
        private readonly string _messageIdentifier;
        /// <summary>
        /// Passed to the wait, so it decides whether the fetch peeks at the request or removes it.
        /// </summary>
        private readonly ReceiveMode _receiveMode;
        private readonly int _listenTimeout;

        public MesssageQueueHttpContextFactory(
            IMessageQueueNameProvider queueNameProvider,
            ReceiveMode receiveMode,
            string messageIdentifier,
            IMessageSystem messageSystem,
            IMessageQueue receiveQueue,
            IMesssageQueueHttpContextStore messageStore,
            int listenTimeout = RECEIVE_TIME_OUT_SEC)
        {
            _messageIdentifier = messageIdentifier;
            _queueNameProvider = queueNameProvider;
            _receiveMode = receiveMode;
            _listenTimeout = listenTimeout;
            _messageSystem = messageSystem;
            _receiveQueue = receiveQueue;
            _messageStore = messageStore;
        }

        public IHttpListenerContext<string> HttpListenerContext
        {
            get
            {
                if (!_messageStore.HasFetched)
                {
                    Refresh();
                }

                return _messageStore.Message.Body;
            }
        }

        public void Commit()
        {
            // A reply needs a fetched request, since its response queue, id and expiry come from
            // it.
            ExceptionExtensions.Check<InvalidOperationException>(
                _messageStore.Message != null,
                string.Format(InterchangeRsrc.HTTP_CONTEXT_MSMQ_QUEUE_COMMIT_NOT_PERMITTED, nameof(MesssageQueueHttpContextFactory)));

            var replyMessage = _messageSystem.MessageFactory.Create<IHttpListenerContext<string>>(HttpListenerContextJsonSerializerOptions.Default);
            replyMessage.Body = _messageStore.Message.Body;
            replyMessage.Label = _messageIdentifier;
            // Keeps the request's expiry for the reply.
            replyMessage.TimeToBeReceived = _messageStore.Message.TimeToBeReceived;
            replyMessage.UseJournalQueue = false;
            replyMessage.CorrelationId = _messageStore.Message.Id;

            _messageStore.Message.ResponseQueue.Send(replyMessage);
        }

        public void Refresh()
        {
            // Cleared first so that a failed fetch leaves the store marked as not fetched, and the
            // getter will try again.
            _messageStore.HasFetched = false;

            do
            {
                try
                {
                    // Only InvalidCastException is retried; other exceptions propagate with
                    // HasFetched still false.
                    _messageStore.Message = GetMessage(); // may throw an exception
                    _messageStore.HasFetched = true;
                }
                catch (InvalidCastException)
                {
                    // nop
                }
            }
            while (!_messageStore.HasFetched);
        }

        private IMessage<IHttpListenerContext<string>> GetMessage()
        {
            // Runs the async wait on the thread pool and blocks on it, so the getter and Refresh
            // stay synchronous. The wait retries until it finds a match, so this never returns
            // null.
            return Task.Run(
                    async () => await _receiveQueue.WaitForMessageWithId(_messageIdentifier, _receiveMode, _listenTimeout))
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }
    }
}

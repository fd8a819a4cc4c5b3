/*
 * Sends a request context to a job over the send queue and waits for the reply on the reply queue,
 * matching both by a caller-supplied identifier. Send labels the message with that identifier and
 * names the reply queue as its response queue. MesssageQueueHttpContextFactory.Commit replies
 * there under the same label, and GetReplyMessage takes that reply off the queue.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;
    using System.Threading.Tasks;

    public class MessageQueueHttpClient
    {
        /// <summary>
        /// Seconds per poll attempt in GetReplyMessage; attempts repeat until a match, so the whole
        /// wait can run longer.
        /// </summary>
        private const int WAIT_FOR_SECONDS = 180;

        private readonly IMessageQueueNameProvider _queueNameProvider;
        private IMessageSystem _messageSystem;

        public MessageQueueHttpClient(IMessageQueueNameProvider queueNameProvider, IMessageSystem messageSystem)
        {
            _queueNameProvider = queueNameProvider;
            _messageSystem = messageSystem;
        }

        public void Send(IHttpListenerContext<string> context, string messageIdentifier)
        {
            // Closed in the finally block even if building or sending the message throws.
            var sendQueue = _messageSystem.MessageQueueFactory.Create(_queueNameProvider.SendQueueName, HttpListenerContextJsonSerializerOptions.Default);
            try
            {
                var replyQueue = _messageSystem.MessageQueueFactory.Create(_queueNameProvider.ReplyQueueName, HttpListenerContextJsonSerializerOptions.Default);
                var sendToMessage = _messageSystem.MessageFactory.Create<IHttpListenerContext<string>>(context, HttpListenerContextJsonSerializerOptions.Default);
                sendToMessage.Label = messageIdentifier;
                // Unread requests expire after five minutes; Commit copies this value onto the
                // reply.
                sendToMessage.TimeToBeReceived = new System.TimeSpan(hours: 0, minutes: 5, seconds: 0);
                sendToMessage.UseJournalQueue = false;
                sendToMessage.ResponseQueue = replyQueue;
                sendQueue.Send(sendToMessage);
            }
            finally
            {
                sendQueue?.Close();
            }
        }

        public async Task<IHttpListenerContext<string>> GetReplyMessage(string messageIdentifier)
        {
            var replyQueue = _messageSystem.MessageQueueFactory.Create(_queueNameProvider.ReplyQueueName, HttpListenerContextJsonSerializerOptions.Default);

            // Pop mode takes the reply off the queue, so the next request to the job does not
            // read it again. The cast throws if the body is not a ConcreteHttpListenerContext.
            return (ConcreteHttpListenerContext)(await replyQueue.WaitForMessageWithId(messageIdentifier, ReceiveMode.Pop, WAIT_FOR_SECONDS)).Body;
        }
    }
}

namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// This polls the queue for a message whose label equals the identifier, then consumes it
    /// according to the receive mode.
    /// </summary>
    public static class WaitPollMessageQueue
    {
        /// <summary>
        /// The timeout applies to each poll attempt, and the loop retries until a match is found.
        /// </summary>
        public static async Task<IMessage<IHttpListenerContext<string>>> WaitForMessageWithId(this IMessageQueue incomingQueue, string messageIdentifier, ReceiveMode receiveMode, int listenTimeoutSeconds)
        {
            IMessage<IHttpListenerContext<string>> result = default;
            do
            {
                // Each attempt waits listenTimeoutSeconds times 1000 milliseconds, so 30 seconds
                // becomes 30000.
                using (var attempt = new CancellationTokenSource(listenTimeoutSeconds * 1000))
                {
                    try
                    {
                        // The queue finds the message whose label equals the identifier, and peeks
                        // it or takes it off the queue as the receive mode asks.
                        result = await incomingQueue.PollListenQueueForMessage<IHttpListenerContext<string>>(
                            attempt.Token,
                            messageIdentifier,
                            (Utils.Messaging.Model.ReceiveMode)receiveMode);
                    }
                    catch (OperationCanceledException)
                    {
                        // nop: the attempt timed out
                    }
                    catch (InvalidCastException)
                    {
                        // nop
                    }
                }
            }
            while (result == null);

            return result;
        }
    }
}

namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Pelrobex.Utils.Messaging.Model;
    using Pelrobex.Utils.Messaging.Windows;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// This polls the queue for a message whose label equals the identifier, then consumes it
    /// according to the receive mode.
    /// </summary>
    public static class WaitPollMessageQueue
    {
        /// <summary>
        /// The timeout applies to each poll attempt, and the loop retries until a match is found or
        /// the queue closes.
        /// </summary>
        public static async Task<IMessage<IHttpListenerContext<string>>> WaitForMessageWithId(this IMessageQueue incomingQueue, string messageIdentifier, ReceiveMode receiveMode, int listenTimeoutSeconds)
        {
            IMessage<IHttpListenerContext<string>> result = default;
            var cursor = incomingQueue.CreateCursor();
            do
            {
                // don't publish if we're shutting down
                if ((! incomingQueue.IsOpen) || incomingQueue.MessageSystem.Provider.IsDisposed)
                {
                    // If the loop exits here the result is null, and the method returns null
                    // without closing the cursor.
                    break;
                }

                try
                {
                    // Each attempt waits listenTimeoutSeconds times 1000 milliseconds, so 30
                    // seconds becomes 30000.
                    result = incomingQueue.PeekWithCursor<IHttpListenerContext<string>>(
                        listenTimeoutSeconds * 1000,
                        mp => mp.Label == messageIdentifier,
                        cursor,
                        cp => cp.IsCommitted<IHttpListenerContext<string>>(messageIdentifier));
                }
                catch (InvalidCastException)
                {
                    // nop
                }
            }
            while (result == null);

            // if we have one then get it from the queue in the requested manner
            if (result != null)
            {
                // close the cursor first
                cursor.Close();
                cursor = null;

                // Every mode except Receive returns the peeked message. Receive returns the next
                // message taken from the queue.
                switch (receiveMode)
                {
                    case ReceiveMode.Peek:
                        {
                            incomingQueue.PeekById<IHttpListenerContext<string>>(result.Id);
                            break;
                        }

                    case ReceiveMode.PeekAndSignal:
                        {
                            incomingQueue.PeekById<IHttpListenerContext<string>>(result.Id);
                            await incomingQueue.Receive<IHttpListenerContext<string>>(1000d);
                            break;
                        }

                    case ReceiveMode.PeekAndCommit:
                        {
                            incomingQueue.PeekById<IHttpListenerContext<string>>(result.Id);
                            result.Commit();
                            break;
                        }

                    case ReceiveMode.Receive:
                        {
                            result = await incomingQueue.Receive<IHttpListenerContext<string>>(1000d);
                            break;
                        }
                }
            }

            return result;
        }
    }
}

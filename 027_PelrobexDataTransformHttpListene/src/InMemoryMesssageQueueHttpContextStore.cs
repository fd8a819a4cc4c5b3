/*
 * Holds the message fetched from a queue and whether a fetch has completed;
 * MesssageQueueHttpContextFactory reads and sets both.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using Pelrobex.Utils.Messaging.Model;

    public class InMemoryMesssageQueueHttpContextStore : IMesssageQueueHttpContextStore
    {
        public IMessage<IHttpListenerContext<string>> Message { get; set; }

        public bool HasFetched { get; set; }
    }
}

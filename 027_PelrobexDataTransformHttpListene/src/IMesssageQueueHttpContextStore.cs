/*
 * Holds a message carrying a string-typed listener context, plus a settable HasFetched flag.
 */
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public interface IMesssageQueueHttpContextStore
    {
        IMessage<IHttpListenerContext<string>> Message { get; set; }
        bool HasFetched { get; set; }
    }
}

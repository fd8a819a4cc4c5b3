/*
 * Serves a context already in hand instead of one from a queue, so Commit and Refresh have nothing
 * to send or re-read.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public class InlineRequestHttpContextFactory : IHttpListenerContextFactory
    {
        public InlineRequestHttpContextFactory(IHttpListenerContext<string> listenerContext)
        {
            HttpListenerContext = listenerContext;
        }

        public IHttpListenerContext<string> HttpListenerContext { get; }

        public void Commit()
        {
            // nop
        }

        public void Refresh()
        {
            // nop
        }
    }
}

/*
 * Ignores the behaviour passed in and hands out one RetryHandler instance, held in a static field
 * and shared by every factory.
 */
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Transform.Webservices
{
    public class RetryHandlerFactory : IRequestHandlerFactory
    {
        private static IHttpExecuteHandler _handler = new RetryHandler();

        public IHttpExecuteHandler GetHandler(WebBehaviourDto wsBehaviour)
        {
            return _handler;
        }
    }
}

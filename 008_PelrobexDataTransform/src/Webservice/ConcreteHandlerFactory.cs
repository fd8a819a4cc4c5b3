using Pelrobex.Utils.Entities;
namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// Handler that shall execute concrete call out to server.
    /// </summary>
    internal class ConcreteHandlerFactory : IRequestHandlerFactory
    {
        /// <summary>
        /// One handler instance is shared by every behaviour and every factory instance.
        /// </summary>
        private static IHttpExecuteHandler _handler = new ConcreteHandler();

        public IHttpExecuteHandler GetHandler(WebserviceBehaviour wsBehaviour)
        {
            return _handler;
        }
    }
}

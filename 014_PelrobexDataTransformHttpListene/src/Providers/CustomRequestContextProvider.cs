/*
 * Builds the listener context for one request message on first demand and keeps it, so later
 * callers of the same provider share one context instead of building again.
 */
using Pelrobex.Data.Transform.HttpListener.Builders;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Log;
using System.Net.Http;
using System.Threading.Tasks;
using Pelrobex.Data.Transform.IOC;

namespace Pelrobex.Data.Transform.HttpListener.Providers
{
    public class CustomRequestContextProvider : ICustomRequestContextProvider
    {
        private readonly ListenerContextBuilder _contextBuilder;
        private readonly HttpRequestMessage _request;

        private ConcreteHttpListenerContext _context;
        
        public CustomRequestContextProvider(ListenerContextBuilder contextBuilder, HttpRequestMessage request)
        {
            _contextBuilder = contextBuilder;
            _request = request;
        }

        public async Task<ConcreteHttpListenerContext> GetCustomRequestContext()
        {
            // A null build result is not cached, so the next call builds again.
            if (_context == null)
            {
                _context = await _contextBuilder.BuildAsync(_request);
            }

            return _context;
        }
    }
}

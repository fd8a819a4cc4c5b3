using Autofac;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    /// <summary>
    /// Runs one job against a request and returns the response context.
    /// </summary>
    internal interface ITransformCoordinatorProcessor
    {
        Task<IHttpListenerContext<string>> Process(HttpRequestMessage request, ConcreteHttpListenerContext httpListenerContext);
    }

    internal interface ITransformCoordinatorProcessorFactory
    {
        /// <summary>
        /// designMode receives the request's debug flag from HttpListenerController. Remove drops
        /// whatever the factory keeps for the given job id.
        /// </summary>
        ITransformCoordinatorProcessor Get(ILifetimeScope scope, string jobId, bool designMode, IHttpListenerContext<string> listenerContext = null);

        void Remove(string jobId);
    }
}

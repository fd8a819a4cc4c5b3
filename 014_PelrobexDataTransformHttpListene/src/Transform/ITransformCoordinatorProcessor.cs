using Pelrobex.Data.Transform.HttpListener.Interchange;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    /// <summary>
    /// Runs one job against a request and returns the response context. Disposing it releases what
    /// the job ran with.
    /// </summary>
    public interface ITransformCoordinatorProcessor : IDisposable
    {
        Task<IHttpListenerContext<string>> Process(ConcreteHttpListenerContext httpListenerContext, CancellationToken cancellationToken);
    }

    public interface ITransformCoordinatorProcessorFactory
    {
        /// <summary>
        /// designMode receives the request's debug flag from HttpListenerRequestHandler. Remove drops
        /// whatever the factory keeps for the given job id.
        /// </summary>
        ITransformCoordinatorProcessor Get(string jobId, bool designMode, IHttpListenerContext<string> listenerContext = null);

        void Remove(string jobId);
    }
}

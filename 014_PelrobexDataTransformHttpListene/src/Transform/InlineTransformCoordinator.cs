using Pelrobex.Data.Transform.HttpListener.Interchange;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    [TransformCoordinatorProcessorMode(designMode: false)]
    public class InlineTransformCoordinator : ITransformCoordinatorProcessor
    {
        private ITransformCoordinator _transformCoordinator;
        public InlineTransformCoordinator(TransformCoordinator transformCoordinator)
        {
            _transformCoordinator = transformCoordinator;
        }

        /// <summary>
        /// Runs the transform in process without cancellation and returns the passed-in context,
        /// which the transform is expected to have filled.
        /// </summary>
        public async Task<IHttpListenerContext<string>> Process(HttpRequestMessage request, ConcreteHttpListenerContext httpListenerContext)
        {
            await _transformCoordinator.ProcessAsync(CancellationToken.None);
            return httpListenerContext;
        }
    }
}

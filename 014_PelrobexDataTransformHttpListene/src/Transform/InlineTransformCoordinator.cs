/*
 * Non-design transform processor: it runs the transform coordinator in process and hands back the
 * same context object it received. Disposing it ends the lifetime scope it was given, which also
 * releases services resolved from that scope.
 */
using Autofac;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    [TransformCoordinatorProcessorMode(designMode: false)]
    public class InlineTransformCoordinator : ITransformCoordinatorProcessor
    {
        private ITransformCoordinator _transformCoordinator;
        private readonly ILifetimeScope _scope;

        public InlineTransformCoordinator(TransformCoordinator transformCoordinator, ILifetimeScope scope)
        {
            _transformCoordinator = transformCoordinator;
            _scope = scope;
        }

        /// <summary>
        /// Runs the transform in process and returns the passed-in context, which the transform is
        /// expected to have filled.
        /// </summary>
        public async Task<IHttpListenerContext<string>> Process(ConcreteHttpListenerContext httpListenerContext, CancellationToken cancellationToken)
        {
            // The token is passed through, so cancelling it stops the in-process transform.
            await _transformCoordinator.ProcessAsync(cancellationToken);
            return httpListenerContext;
        }

        public void Dispose()
        {
            _scope.Dispose();
        }
    }
}

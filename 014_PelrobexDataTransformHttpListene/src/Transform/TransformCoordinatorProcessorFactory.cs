using Autofac;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Transform.HttpListener.Interchange;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    /// <summary>
    /// Hands out a coordinator processor per request, each in a lifetime scope of its own that the
    /// processor ends when it is disposed.
    /// </summary>
    internal class TransformCoordinatorProcessorFactory : ITransformCoordinatorProcessorFactory
    {
        private readonly ILifetimeScope _lifetimeScope;

        public TransformCoordinatorProcessorFactory(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }

        public ITransformCoordinatorProcessor Get(string jobId, bool designMode, IHttpListenerContext<string> listenerContext = null)
        {
            // The request's own scope, so its listener context and job session are never those of
            // another request.
            ILifetimeScope scope = _lifetimeScope.BeginLifetimeScope();

            try
            {
                if (designMode)
                {
                    return new DesignTransformCoordinator(scope.Resolve<MessageQueueHttpClient>(), scope);
                }

                // Resolved first, so the coordinator's readers and writers in this scope share this
                // request's context.
                scope.Resolve<IHttpListenerContextFactory>(new NamedParameter("listenerContext", listenerContext));

                TransformCoordinator coordinator = TransformCoordinatorResolver.ResolveTransformCoordinator(scope, jobId, designMode, listenerContext);

                return new InlineTransformCoordinator(coordinator, scope);
            }
            catch
            {
                scope.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Coordinators are made per request, so nothing is kept for a job.
        /// </summary>
        public void Remove(string jobId)
        {
        }
    }
}

using System.Collections.Concurrent;
using Autofac;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    /// <summary>
    /// Hands out coordinator processors per job; non-design coordinators are cached by job id until
    /// Remove drops them.
    /// </summary>
    internal class TransformCoordinatorProcessorFactory : ITransformCoordinatorProcessorFactory
    {
        private ConcurrentDictionary<string, TransformCoordinator> _coordinators = new ConcurrentDictionary<string, TransformCoordinator>();

        public ITransformCoordinatorProcessor Get(ILifetimeScope scope, string jobId, bool designMode, IHttpListenerContext<string> listenerContext = null)
        {
            if (designMode)
            {
                return scope.Resolve<DesignTransformCoordinator>();
            }

            // A cached coordinator is reused for every later request on the same job, so
            // listenerContext only shapes the first resolution.
            if (_coordinators.TryGetValue(jobId, out var coordinator))
            {
                return new InlineTransformCoordinator(coordinator);
            }

            scope.Resolve<IHttpListenerContextFactory>(new NamedParameter("listenerContext", listenerContext));
            
            coordinator = TransformCoordinatorResolver.ResolveTransformCoordinator(scope, jobId, designMode, listenerContext);
            // GetOrAdd keeps whichever coordinator won a concurrent race, so callers on one job
            // always share a single instance.
            coordinator = _coordinators.GetOrAdd(jobId, coordinator);

            return new InlineTransformCoordinator(coordinator);
        }

        public void Remove(string jobId)
        {
            _coordinators.TryRemove(jobId, out _);
        }
    }
}

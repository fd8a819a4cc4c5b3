using System;
using Autofac;
using Pelrobex.Data.Transform.HttpListener.Interchange;

namespace Pelrobex.Data.Transform.IOC
{
    /// <summary>
    /// Extension helpers that resolve a job's coordinator from an Autofac scope, passing the
    /// per-job values as named constructor parameters.
    /// </summary>
    public static class TransformCoordinatorResolver
    {
        /// <summary>
        ///     Resolves a transformer for the specified job id with the supplied job settings.
        /// </summary>
        /// <param name="scope">The <see cref="ILifetimeScope"/> used to resolve the job's dependencies.</param>
        /// <param name="jobId">The job id for the transformer to resolve.</param>
        /// <param name="designMode"><c>true</c> if the transformer is being resolved in design mode via the VbScript evaluator.</param>
        /// <param name="listenerContext">The parsed name value pairs that are passed into the Data.Transform.HttpListener.</param>
        /// <returns>A transformer.</returns>
        public static TransformCoordinator ResolveTransformCoordinator(this ILifetimeScope scope, string jobId,
            bool designMode = false, IHttpListenerContext<string> listenerContext = null)
        {
            // Autofac wraps constructor failures in its own exceptions; unwrapping rethrows the
            // underlying cause so callers see the real error.
            try {
                return
                    scope.Resolve<TransformCoordinator>(
                        new NamedParameter("jobId", jobId),
                        new NamedParameter("designMode", designMode),
                        new NamedParameter("listenerContext", listenerContext));
            } catch (Exception ex) {
                throw AutofacExceptions.Unwrap(ex);
            }
        }
    }
}

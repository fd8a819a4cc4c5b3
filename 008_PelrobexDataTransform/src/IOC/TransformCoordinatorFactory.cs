/*
 * Gets a transform coordinator for a job by invoking the injected LoadTransformCoordinator
 * delegate.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Pelrobex.JobDefinition.Data;
    using System;

    public class TransformCoordinatorFactory : ITransformCoordinatorFactory
    {
        private LoadTransformCoordinator _loadTransformCoordinator;

        public TransformCoordinatorFactory(LoadTransformCoordinator loadTransformCoordinator)
        {
            _loadTransformCoordinator = loadTransformCoordinator;
        }

        public ITransformCoordinator Get(string jobId, ITraceWriter traceWriter)
        {
            try
            {
                // Passes the job id and trace writer along with true and null.
                return _loadTransformCoordinator.Invoke(jobId, true, traceWriter, null);
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message is the original's
                // full ToString text.
                throw new Exception(e.ToString());
            }
        }
    }
}

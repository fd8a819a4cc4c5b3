/*
 * Returns a transform coordinator for a job id, given a trace writer.
 */
namespace Pelrobex.Data.Transform.IOC;

using Pelrobex.JobDefinition.Data;

public interface ITransformCoordinatorFactory
{
    ITransformCoordinator Get(string jobId, ITraceWriter traceWriter);
}

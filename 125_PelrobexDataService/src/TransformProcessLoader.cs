/*
 * Creates a LoadedTransformProcess for each job id, isolating it in a new AppDomain.
 */
namespace Pelrobex.DataService
{
    internal class TransformProcessLoader : ITransformProcessLoader
    {
        public ILoadedTransformProcess Load(string jobId)
        {
            return new LoadedTransformProcess(jobId);
        }
    }
}

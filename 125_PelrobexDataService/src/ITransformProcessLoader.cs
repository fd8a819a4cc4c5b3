/*
 * Declares an assembly-internal loader that maps a job id to a loaded transform process.
 */
namespace Pelrobex.DataService
{
  interface ITransformProcessLoader
  {
    ILoadedTransformProcess Load(string jobId);
  }
}

/*
 * Pairs a transform process with a settable running flag, visible only inside the assembly.
 */
namespace Pelrobex.DataService
{
  interface ILoadedTransformProcess
  {
    ITransformProcess TransformProcess { get; }
    bool IsRunning { get; set; }
  }
}

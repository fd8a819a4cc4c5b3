/*
 * Defines a transform process that runs a job, can be cancelled, and exposes its results and
 * exception, plus delegates for completion and failure callbacks.
 */
using System;

namespace Pelrobex.DataService
{
  public delegate void TransformCompleteCallBack(ITransformProcess proc, string data);
  public delegate void TransformException(ITransformProcess proc, Exception ex);

  public interface ITransformProcess
  {
    string TransformId { get; }
    TransformJob TransformJob { get; set; }
    Exception Exception { get; }
    bool IsUpdateAvailable { get; }
    void CancelRunningTransform();
    object RunTransform(object state);
    string GetTransformResults();
  }
}

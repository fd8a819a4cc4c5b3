/*
 * Reports a run's start and its end with a RunOutcome, and each transform's start and its end with
 * counts of processed, inserted, updated, deleted and errored records plus per-record metrics.
 */
using Pelrobex.Log.Model;

namespace Pelrobex.Data.Transform
{
   public enum RunOutcome
   {
      None     = 0,
      Success  = 1,
      NoData   = 2,
      Failed   = 3,
      Cancelled = 4
   }

   /// <summary>
   /// Emits job, run and transform events.
   /// </summary>
   public interface ITransformEventSignaller
   {
      void OnRunStarted(string jobId, long instanceId);
      void OnRunEnded(string jobId, long instanceId, RunOutcome outcome);

      void OnTransformStart(string jobId, long instanceId, string transformId, short transformType);
      void OnTransformEnd(string jobId, long instanceId, string transformId, short transformType,
                          short errorAction,
                          int processed, int inserted, int updated, int deleted, int errors,
                          System.Collections.Generic.List<RecordEventMetrics> recordMetrics);
   }
}

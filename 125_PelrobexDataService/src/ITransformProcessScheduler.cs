/*
 * Declares an assembly-internal scheduler that runs jobs as a synchronous batch or singly and
 * asynchronously, raises completion and exception events, and answers status queries by transform
 * id.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.DataService
{
  interface ITransformProcessScheduler
  {
    event TransformCompleteCallBack OnTransformComplete;
    event TransformException OnTransformException;

    void RunSyncJobBatch(List<TransformJob> jobs);

    void RunAsyncJob(TransformJob job);

    bool TransformRunning(string transformId);

    Boolean DataUpdateAvailable(string transformId);

    bool IsJobQueued(string transformId);

    string GetTransformResults(string transformId);
  }
}

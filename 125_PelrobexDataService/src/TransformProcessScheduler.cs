/*
 * Schedules transform jobs onto a single loaded transform process with a SmartThreadPool.
 * Synchronous batches go through a work-item group with concurrency 1 and are chained, each
 * completion queueing the next job. Asynchronous jobs go straight to the pool. Every work item
 * calls the process's RunTransform, and TransformComplete checks the outcome, raises
 * OnTransformComplete for non-empty results or OnTransformException on failure, then clears the
 * running flag and queues the next synchronous job; any failure also empties the pending batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amib.Threading;
using Pelrobex.Data.Transform;
using Pelrobex.DataService.Model;
using Pelrobex.Utils.Collections;

namespace Pelrobex.DataService
{
    internal class TransformProcessScheduler : ITransformProcessScheduler, IDisposable
    {
        private const int MAX_POOL_SIZE_PER_PROC = 2;
        private readonly string _jobId;
        private readonly ThreadSafeList<TransformJob> _synchronousJobs;
        private readonly IWorkItemsGroup _syncThreadPool;
        private readonly SmartThreadPool _threadPool;
        private readonly ILoadedTransformProcess _transformProcess;

        public event TransformCompleteCallBack OnTransformComplete;

        public event TransformException OnTransformException;

        public TransformProcessScheduler(string jobId, ITransformProcessLoader transformProcessLoader)
        {
            _jobId = jobId;
            _threadPool = new SmartThreadPool();
            // A concurrency of 1 means jobs queued to this group execute one at a time.
            _syncThreadPool = _threadPool.CreateWorkItemsGroup(1);

            _synchronousJobs = new ThreadSafeList<TransformJob>();
            _syncThreadPool.Start();
            // Only one process is loaded per scheduler, and every job, synchronous or
            // asynchronous, runs on it.
            _transformProcess = transformProcessLoader.Load(jobId);
        }

        public void RunSyncJobBatch(List<TransformJob> jobs)
        {
            // Reverses the caller's list in place. QueueNextJob always takes element 0, so a batch
            // [A, B, C] added to an empty queue is stored as [C, B, A], and C runs first.
            jobs.Reverse();
            _synchronousJobs.AddRange(jobs);
            // Starts only the head job; each later one is queued from TransformComplete when the
            // previous one ends.
            QueueNextJob();
        }

        public void RunAsyncJob(TransformJob job)
        {
            WriteToTrace("RunAsyncJob", $"TransformId - {job.TransformId}");
            QueueItem(_threadPool, job);
        }

        public bool TransformRunning(string transformId)
        {
            // True only when the process holds this transform id and the scheduler's flag shows it
            // as running.
            var result = _transformProcess.TransformProcess.TransformId == transformId && _transformProcess.IsRunning;
            WriteToTrace("TransformRunning", $"TransformId - {transformId} - {result}");
            return result;
        }

        public bool DataUpdateAvailable(string transformId)
        {
            var result = _transformProcess.TransformProcess.TransformId == transformId && _transformProcess.TransformProcess.IsUpdateAvailable;
            WriteToTrace("DataUpdateAvailable", $"TransformId - {transformId} - {result}");
            return result;
        }

        public bool IsJobQueued(string transformId)
        {
            // Looks only at pending synchronous jobs; a job that has been taken off the list or
            // queued asynchronously is not counted.
            var result = _synchronousJobs.Any(job => job.TransformId == transformId);
            WriteToTrace("IsJobQueued", $"TransformId - {transformId} - {result}");
            return result;
        }

        public string GetTransformResults(string transformId)
        {
            if (_transformProcess.TransformProcess.TransformId == transformId)
                return _transformProcess.TransformProcess.GetTransformResults();
            // An empty string means the loaded process is working on a different transform.
            return string.Empty;
        }

        private void QueueItem(IWorkItemsGroup scheduler, TransformJob job)
        {
            WriteToTrace("QueueItem", $"Transform - {job.TransformId}");
            ITransformProcess proc = null;
            try
            {
                var pooledProcess = GetFreeTransformProcess(job);
                // The flag is set before queueing; RemoveRunningTransform clears it on completion
                // or failure.
                pooledProcess.IsRunning = true;
                proc = pooledProcess.TransformProcess;
                proc.TransformJob = job;
                // The process is passed as state, and RunTransform returns that state, so
                // TransformComplete can recover the process. With CallToPostExecute.Always, the
                // callback runs whatever the work item's outcome.
                scheduler.QueueWorkItem(proc.RunTransform, proc, TransformComplete, CallToPostExecute.Always);
            }
            catch (Exception ex)
            {
                {
                    WriteToTrace("QueueItem", $"Exception Caught - {job.TransformId} Exception - {ex.Message}");
                    RemoveRunningTransform(job.TransformId);
                    HandleProcessException(proc, ex);
                }
            }
        }

        private ILoadedTransformProcess GetFreeTransformProcess(TransformJob job)
        {
            var transformId = job.TransformId;
            // && binds tighter than ||, so the test is (a different non-empty id is loaded) or (a
            // run is flagged). Either way it only clears the flag, and the same process is
            // returned in both branches.
            if (!string.IsNullOrEmpty(_transformProcess.TransformProcess.TransformId) && _transformProcess.TransformProcess.TransformId != transformId || _transformProcess.IsRunning)
            {
                WriteToTrace("GetFreeTransformProcess", "Cancel Running Transform - " + transformId);
                _transformProcess.IsRunning = false;
            }
            else
            {
                WriteToTrace("GetFreeTransformProcess", "Found existing pool item - " + transformId);
            }
            return _transformProcess;
        }

        private void QueueNextJob()
        {
            // Locking the list makes reading and removing the head a single step for concurrent
            // QueueNextJob calls from completions.
            lock (_synchronousJobs)
            {
                if (_synchronousJobs.Count > 0)
                {
                    var job = _synchronousJobs[0];
                    WriteToTrace("QueueNextJob", $"TransformId - {job.TransformId}");
                    QueueItem(_syncThreadPool, job);
                    _synchronousJobs.Remove(job);
                }
            }
        }

        private void TransformComplete(IWorkItemResult wir)
        {
            Exception ex;
            var state = wir.GetResult(out ex);
            // Falls back to the work item's original state when the result is not a process, such
            // as when RunTransform threw.
            var proc = state as ITransformProcess ?? (ITransformProcess)wir.State;
            try
            {
                // Checks the work-item exception, the out exception from GetResult and then the
                // process's Exception; the first found is reported, and the finally block still
                // runs.
                if (wir.Exception != null)
                {
                    WriteToTrace("TransformComplete", "wirException");
                    HandleProcessException(proc, (Exception)wir.Exception);
                    return;
                }
                if (ex != null)
                {
                    WriteToTrace("TransformComplete", "resultException");
                    HandleProcessException(proc, ex);
                    return;
                }
                if (proc.Exception != null)
                {
                    WriteToTrace("TransformComplete", "proc.Exception");
                    HandleProcessException(proc, proc.Exception);
                    return;
                }

                try
                {
                    var data = proc.GetTransformResults();
                    WriteToTrace("TransformComplete", "TransformId - " + proc.TransformId);
                    // A null or empty result raises no event.
                    if (!string.IsNullOrEmpty(data))
                    {
                        WriteToTrace("TransformComplete", "DataSet - Result - " + data);
                        if (OnTransformComplete != null)
                            OnTransformComplete(proc, data);
                    }
                    else
                    {
                        WriteToTrace("TransformComplete", "DataSet - Result - Null or Empty");
                    }
                }
                catch (Exception executeException)
                {
                    HandleProcessException(proc, executeException);
                }
            }
            finally
            {
                // Always clears the running flag and advances the batch; after a failure the batch
                // has already been emptied, so nothing more is queued.
                RemoveRunningTransform(proc.TransformId);
                QueueNextJob();
            }
        }

        private void HandleProcessException(ITransformProcess proc, Exception ex)
        {
            WriteToTrace("HandleProcessException", "ERROR - TransformId - " + proc.TransformId + "  - " + (ex.Message + " \n " + ex.StackTrace));
            if (OnTransformException != null)
                OnTransformException(proc, new TransformProcessException(_jobId, proc.TransformId, ex.Message));
            // Emptying the pending list makes a failure stop the rest of the synchronous batch.
            _synchronousJobs.Clear();
        }

        private void RemoveRunningTransform(string transformId)
        {
            WriteToTrace("RemoveRunningTransform", "Remove - TransformId - " + transformId);
            if (_transformProcess.TransformProcess.TransformId == transformId)
            {
                _transformProcess.IsRunning = false;
            }
        }

        private void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            var myException = (Exception)e.ExceptionObject;
            WriteToTrace("AppDomainUnhandledExceptionHandler", $"EXCEPTION - TerminatingException - {e.IsTerminating} - {myException}");
        }

        private void WriteToTrace(string method, string message)
        {
            Tracer.WriteTrace(_jobId, "TransformProcessScheduler", method, message);
        }

        #region Resource Tracking

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Shuts the pool down, waiting up to 100 ms, then disposes the loaded process if
                // it implements IDisposable.
                if (_threadPool != null)
                    _threadPool.Shutdown(true, 100);

                (_transformProcess as IDisposable)?.Dispose();
            }
        }

        ~TransformProcessScheduler()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        #endregion
    }
}

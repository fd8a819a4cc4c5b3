/*
 * Runs transform jobs on a dedicated worker thread that callers reach only through a pair of
 * one-slot blocking queues. Each public call except GetTransformResults enqueues a request, then
 * blocks on the reply queue until the worker answers. The constructor starts the worker and sends
 * Initialise, which builds the Autofac container. A Run request starts a further thread that
 * drives the coordinator, and the worker joins that thread before replying. Exceptions raised on
 * the worker travel back inside the reply, are rethrown on the caller's thread and are kept in
 * Exception, while Dispose sends Terminate and stops the threads.
 */
using System;
using System.Runtime.Remoting;
using System.Threading;
using System.Xml;
using Autofac;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.DataService.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.OM;

namespace Pelrobex.DataService
{
    // ReSharper disable once InconsistentNaming

    public class TransformProcess : MarshalByRefObject, ITransformProcess, IDisposable
    {
        #region Fields

        private string _jobId;
        private string _sessionId;
        private TransformCoordinator _coordinator;
        private string _resultSet;
        private Thread _outerSTAThread;
        private Thread _innerRunThread;
        private bool _isRunning;
        private bool _hasUpdate;
        private ContainerBuilder _builder;
        private Autofac.IContainer _container;
        private bool _disposed;
        private TransactionFactory _currentFactory;
        /// <summary>
        /// Process takes requests one at a time, and each request except Terminate is answered by
        /// one entry on _replyQueue, which the sender dequeues in ProcessReply.
        /// </summary>
        private readonly BlockingQueue<ProcessRequest> _requestQueue = new BlockingQueue<ProcessRequest>(1);
        private readonly BlockingQueue<ProcessResult> _replyQueue = new BlockingQueue<ProcessResult>(1);
        /// <summary>
        /// Serialises RunTransform and CancelRunningTransform so the reply each caller dequeues
        /// belongs to the request it sent; the constructor and Dispose do not take this lock.
        /// </summary>
        private readonly object _callLock = new object();

        #endregion Fields

        #region Constructor

        public TransformProcess(string jobId)
        {
            _jobId = jobId;
            // Assign handler for unhandled exceptions in the application domain.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledExceptionHandler;

            // ProcessReply below blocks until the worker answers Initialise, so the constructor
            // returns only once the container is built, or it throws.
            _outerSTAThread = new Thread(Process);
            _outerSTAThread.Start();

            _requestQueue.Enqueue(new ProcessRequest { RequestType = RequestType.Initialise });
            try
            {
                ProcessReply();
            }
            catch
            {
                // Initialisation failed, so Terminate makes the worker loop return instead of
                // waiting forever on the request queue; the original exception then propagates.
                _requestQueue.Enqueue(new ProcessRequest { RequestType = RequestType.Terminate });
                throw;
            }
        }

        #endregion Constructor

        #region Interface members
        public string TransformId => TransformJob?.TransformId;
        public TransformJob TransformJob { get; set; }
        public Exception Exception { get; private set; }
        /// <summary>
        /// True while a run executes, and after a successful run until the next run starts, because
        /// RunTransformPrivate clears _hasUpdate at its start.
        /// </summary>
        public bool IsUpdateAvailable => _isRunning || _hasUpdate;

        public void CancelRunningTransform()
        {
            lock (_callLock)
            {
                _requestQueue.Enqueue(new ProcessRequest { RequestType = RequestType.Cancel });
                ProcessReply();
            }
        }

        /// <summary>
        /// Blocks until the run thread has finished and rethrows any run failure; state is returned
        /// unchanged, so the scheduler's work item yields the process it passed in.
        /// </summary>
        public object RunTransform(object state)
        {
            lock (_callLock)
            {
                _requestQueue.Enqueue(new ProcessRequest { RequestType = RequestType.Run });
                ProcessReply();
            }
            return state;
        }

        public string GetTransformResults()
        {
            // Not routed through the queues, so it runs on the caller's thread and can read
            // partial data while a run is in progress.
            return GetTransformResultsPrivate();
        }

        public override object InitializeLifetimeService()
        {
            // A null lease gives this remoted object an unlimited lifetime; Dispose disconnects it
            // explicitly.
            return null;
        }

        #endregion

        #region Synchronisation
        private void Process()
        {
            while (true)
            {
                ProcessRequest request = _requestQueue.Dequeue();
                switch (request.RequestType)
                { 
                    case RequestType.Initialise:
                        _replyQueue.Enqueue(RunAction(InitialiseCoordinator));
                        break;
                    case RequestType.Run:
                        // The run gets its own thread, which is joined here, so the worker handles
                        // no other request until it ends; the reference is kept so Dispose can
                        // abort it.
                        _innerRunThread = new Thread(RunTransformPrivate);
                        _innerRunThread.Start();
                        _innerRunThread.Join();
                        // RunTransformPrivate catches its own exceptions and stores them in
                        // Exception, so the reply is built from that property instead of going
                        // through RunAction.
                        ProcessResult result = new ProcessResult { Exception = Exception, Result = _resultSet };
                        _replyQueue.Enqueue(result);
                        break;
                    case RequestType.Cancel:
                        _replyQueue.Enqueue(RunAction(CancelTransformPrivate));
                        break;
                    case RequestType.Terminate:
                        return;
                }
            }
        }

        /// <summary>
        /// Turns a thrown exception into a reply, so the failure reaches the waiting caller and the
        /// worker loop keeps running.
        /// </summary>
        private ProcessResult RunAction(Action action)
        {
            ProcessResult result = new ProcessResult();
            try
            {
                action();
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }
            return result;
        }

        /// <summary>
        /// A failed reply sets Exception and rethrows the exception on the calling thread; a
        /// successful reply clears Exception.
        /// </summary>
        private void ProcessReply()
        {
            ProcessResult reply = _replyQueue.Dequeue();
            if (reply.Exception != null)
            {
                Exception = reply.Exception;
                throw reply.Exception;
            }
            Exception = null;
        }

        #endregion

        private void InitialiseCoordinator()
        {
            WriteToTrace("InitialiseCoordinator", string.Empty);
            // Built once per instance and reused for every run; each run opens its own lifetime
            // scope from this container.
            _builder = new ContainerBuilder();
            TransformCoordinatorRegisterer
                .RegisterNHibernate(_builder, Pelrobex.Data.Repository.OM.SessionBuilderType.ThreadStatic)
                .RegisterInstanceable()
                .RegisterTransformControllers(Pelrobex.Data.Repository.OM.SessionBuilderType.ThreadStatic)
                .RegisterNonCacheableConnectorPool()
                .RegisterNonCacheableVBScript()
                .RegisterMessageQueueHttpContextFactory();

            _container = _builder.Build();
            WriteToTrace("InitialiseCoordinator", "Complete");
        }

        private void RunTransformPrivate()
        {
            try
            {
                Exception = null;
                WriteToTrace("RunTransform", $"Running - TransformId - {TransformId}");
                // A job with a parent definition also seeds the factory with the XML document
                // loaded from InputDataPath.
                _currentFactory = TransformJob.ParentTransformDefinition == null
                    ? new TransactionFactory(TransformJob.TransformDefinition)
                    : new TransactionFactory(TransformJob.TransformDefinition, new XmlHelper(TransformJob.InputDataPath).XmlDocument);
                // Set before execution starts, so GetTransformResultsPrivate reads live data from
                // _currentFactory during the run.
                _isRunning = true;
                _hasUpdate = false;
                using (var lifetimeScope = _container.BeginLifetimeScope())
                {
                    _coordinator = TransformCoordinatorResolver.ResolveTransformCoordinator(lifetimeScope, _jobId, true, null);
                    // Blocks this inner thread on the asynchronous execution, with no cancellation
                    // token.
                    _coordinator.ExecuteTransformAsync(_currentFactory, TransformJob.ParentTransformDefinition, CancellationToken.None).GetAwaiter().GetResult();
                }
                // The final XML is stored before the flags change, so IsUpdateAvailable stays true
                // through _hasUpdate once _isRunning drops.
                _resultSet = _currentFactory.Data.OuterXml;
                _isRunning = false;
                _hasUpdate = true;
                WriteToTrace("RunTransform", $"Complete - TransformId - {TransformId}");
            }
            catch (Exception ex)
            {
                WriteToTrace("RunTransform", $"ERROR - TransformId - {TransformId} {ex.Message} \n {ex.StackTrace}");
                // On failure _hasUpdate stays false and _resultSet keeps whatever the previous run
                // left.
                Exception = new TransformProcessException(ex.Message, ex);
                _isRunning = false;
            }
        }

        private string GetTransformResultsPrivate()
        {
            try
            {
                // During a run, this returns a fresh snapshot of the partial data. Otherwise it
                // returns the last stored result, which is null before any run has completed.
                if (_isRunning)
                {
                    WriteToTrace("GetTransformResultsPrivate", $"DataUpdate Available - {TransformId}");
                    _resultSet = _currentFactory.Data.OuterXml;
                }
                return _resultSet;
            }
            catch (Exception ex)
            {
                WriteToTrace("GetTransformResultsPrivate", $"ERROR - DataUpdate - {TransformId} - {ex}");
                throw;
            }
        }

        private void CancelTransformPrivate()
        {
            _ = TransformJob.TransformId;
        }

        /// <summary>
        /// Subscribed in the constructor; it only traces the exception and whether the runtime is
        /// terminating.
        /// </summary>
        public void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            var myException = (Exception)e.ExceptionObject;
            WriteToTrace("AppDomainUnhandledExceptionHandler", $"EXCEPTION - TerminatingException - {e.IsTerminating} - {myException}");
        }

        private void WriteToTrace(string method, string message)
        {
            Tracer.WriteTrace(_jobId, "TransformProcess", method, message);
        }

        #region Resource Tracking

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Set first, so a second Dispose call, or the finalizer after Dispose, returns at
            // once.
            _disposed = true;
            if (disposing)
            {
                _builder = null;
                _container?.Dispose();

                // Terminate makes Process return. The worker gets 500 ms, and if it is still
                // joined on a run thread it cannot see Terminate until that run ends.
                _requestQueue.Enqueue(new ProcessRequest { RequestType = RequestType.Terminate });
                if (!_outerSTAThread.Join(500))
                    _outerSTAThread.Abort();
                _outerSTAThread = null;

                if (_innerRunThread != null)
                {
                    _innerRunThread.Abort();
                    _innerRunThread = null;
                }
            }
            // Runs on both the explicit and the finalizer path, releasing the remoting identity of
            // this object.
            RemotingServices.Disconnect(this);

        }

        ~TransformProcess()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Request kinds that Process switches on; Terminate ends the loop without a reply.
        /// </summary>
        enum RequestType
        {
            Initialise,
            Run,
            GetResults,
            Cancel,
            Terminate
        }

        private class ProcessRequest
        {
            public RequestType RequestType { get; set; }

            public object Parameters { get; set; }
        }

        /// <summary>
        /// Result is filled only for Run replies, from _resultSet.
        /// </summary>
        private class ProcessResult
        {
            public object Result { get; set; }

            public Exception Exception { get; set; }
        }

        #endregion
    }
}

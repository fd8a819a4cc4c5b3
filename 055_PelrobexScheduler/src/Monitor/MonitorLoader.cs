/*
 * Keeps a set of live listeners in step with the monitor rows in the durable database and, when a
 * listener reports an event, starts that monitor's job. A one-shot timer reads all rows again and
 * again and skips paused tenants. It starts a listener for each enabled row not yet tracked, and
 * stops tracked listeners whose row is disabled, skipped or gone. This happens only after the
 * connection event has reported Connected. Tracked listeners live in _monitors keyed by a
 * tenant-job-hash string, and their Received events run the job through _eventToRaise unless the
 * database is down. Shutdown stops and waits for the timers, then disconnects every remaining
 * listener.
 */
using Pelrobex.Utils.Collections;
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Pelrobex.Utils;
using Pelrobex.Data.Repository.Monitor;
using Pelrobex.Resources;
using System.Threading.Tasks;
using Pelrobex.Utils.Services;
using Pelrobex.Data.Transform.Listeners;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Log;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Log.Model;

namespace Pelrobex.Scheduler.Monitor
{
    partial class MonitorLoader : IDisposable
    {
        /// <summary>
        /// Default intervals: 5000 ms (5 seconds) between monitor-table reads, and 150000 ms (2.5
        /// minutes) before the connection-check timer first fires.
        /// </summary>
        private const int MONITOR_TABLE_CHECK_INTERVAL_MS = 5000,
                          MONITOR_LAST_EVENT_CHECK_INTERVAL_MS = 150000;

        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly IDurableDbProxy _durableDbConnection;

        private const string TRACE_FILE = "Monitor.log",
                             TRACE_CONFIG = "MONITORTRC";
        /// <summary>
        /// Static and shared by every instance; each constructor reads the setting again through
        /// SetTrace.
        /// </summary>
        private static bool _writeTrace = false;

        /// <summary>
        /// Both timers are created with an infinite period, so each fires once per arming; the
        /// table timer is re-armed only after a load finishes.
        /// </summary>
        private Timer _monitorTableChangeTimer;
        private Timer _listenerCheckConnectionTimer;
       
        private int _monitorTableCheckIntervalMilliseconds,
                    _monitorLastEventCheckIntervalMilliseconds;
        /// <summary>
        /// Live aggregates keyed by HashID, e.g. "t1-J42-ab"; read through Monitors and
        /// TryGetMonitor, changed by InitialiseMonitor and DisableMonitor.
        /// </summary>
        private ThreadSafeDictionary<string, ListenMonitorAggregate> _monitors;
        /// <summary>
        /// Starts false, so no rows are loaded and no listener events are forwarded until
        /// ConnectionChanged reports Connected.
        /// </summary>
        private bool _dbConnected;
        /// <summary>
        /// Set once a loss has been written to the event log, so repeated Disconnected events log
        /// once, and the restore message is written only after a logged loss.
        /// </summary>
        private bool _dbConnectionLossLogged;
        private IListenerFactory _listenerFactory;
        private Action<string> _eventToRaise;
        private bool _isDisposed;
        private ConfigurationServices _configurationServices;
        private readonly SchedulerTenantPause _tenantPause;

        public MonitorLoader(JobDefinitionLoader jobDefinitionLoader, 
                             IDurableDbProxy durableDbProxy, 
                             IListenerFactory listenerFactory,
                             Action<string> eventToRaise,
                             ConfigurationServices configurationServices,
                             int tableCheckIntervalMS = MONITOR_TABLE_CHECK_INTERVAL_MS, //Pass for UT sake, no reason for user to change socently, but not const
                             int lastEventCheckIntervalMS = MONITOR_LAST_EVENT_CHECK_INTERVAL_MS,
                             SchedulerTenantPause tenantPause = null) //Pass for UT sake, no reason for user to change socently, but not const
        {
            _configurationServices = configurationServices;
            _tenantPause = tenantPause ?? new SchedulerTenantPause();
            _durableDbConnection = durableDbProxy;
            // Subscribed before the timers start, since LoadMonitorItems and OnListenedReceived do
            // nothing until this handler sets _dbConnected.
            _durableDbConnection.ConnectionChanged += DbConnectionChange;
            _jobDefinitionLoader = jobDefinitionLoader;
            _monitorTableCheckIntervalMilliseconds = tableCheckIntervalMS;
            _monitorLastEventCheckIntervalMilliseconds = lastEventCheckIntervalMS;
            _monitors = new ThreadSafeDictionary<string, ListenMonitorAggregate>();
            SetTrace();
            _listenerFactory = listenerFactory;
            // A null eventToRaise falls back to RunIntegrationManager, which starts the
            // integration engine for the job id.
            _eventToRaise = eventToRaise ?? RunIntegrationManager;
            //Activate Timers
            _monitorTableChangeTimer = new Timer(MonitorTableChangeTimerCallback, null, 0, Timeout.Infinite);
            // First due after the last-event interval (150000 ms by default); with an infinite
            // period it fires only once unless re-armed.
            _listenerCheckConnectionTimer = new Timer(MonitorCheckConnectionTimerCallback, null, _monitorLastEventCheckIntervalMilliseconds, Timeout.Infinite);
        }

        #region Event Handling
        private void MonitorTableChangeTimerCallback(object state)
        {
            // The returned task is not awaited, so the timer thread returns at the first await and
            // the rest of the load runs on with its own error handling.
            MonitorTableChangeTimePrivate();
        }
        private async Task MonitorTableChangeTimePrivate()
        {
            WriteTrace("MonitorTableChangeTimerCallback", "Enter", _configurationServices);
            try
            {
                // Disarms the timer while loading; the finally block re-arms it only after the
                // load completes or fails, so loads never overlap and a failure still leads to a
                // next attempt.
                ChangeTimerTimeout(_monitorTableChangeTimer, Timeout.Infinite);
                await LoadMonitorItems();  //will get them all, not just new ones (as monitor rows can be changed). 
            }
            catch (Exception er)
            {
                // Logged but not rethrown, so the next timed load still runs.
                LogErrorToEventLog("-1", string.Format(SchedRes.MONITOR_TABLE_CHECK_EXCEPTION, Environment.NewLine, er.ToString()), er.Source, false);
                WriteTrace("MonitorTableChangeTimerCallback", "ERROR - " + er.ToString(), _configurationServices);
            }
            finally
            {
                ChangeTimerTimeout(_monitorTableChangeTimer, _monitorTableCheckIntervalMilliseconds);
                WriteTrace("MonitorTableChangeTimerCallback", "Exit", _configurationServices);
            }
        }
        /// <summary>
        /// Connected and Disconnected toggle _dbConnected; CommandFailure leaves it unchanged and
        /// is logged on every occurrence, unlike a connection loss, which is logged once per
        /// outage.
        /// </summary>
        private void DbConnectionChange(object sender, DurableDbReconnectEventArgs e)
        {
            WriteTrace("DbConnectionChange", "Enter - " + e.EventType.ToString(), _configurationServices);
            switch (e.EventType)
            {
                case DurableDbReconnectEventEnum.Connected:
                    _dbConnected = true;
                    if (_dbConnectionLossLogged)
                    {
                        _dbConnectionLossLogged = false;
                        LogErrorToEventLog("-1", SchedRes.DB_CONNECT_RESTORE_MSG, GetType().Name, isInformational: true);
                    }
                    break;
                case DurableDbReconnectEventEnum.Disconnected:
                    WriteTrace("DbConnectionChange", "Exception - " + (e.Exception != null ? e.Exception.ToString() : "None"), _configurationServices);
                    _dbConnected = false;
                    LogDbConnectionLoss(FormatConnectionLossMessage(e.Exception));
                    break;
                case DurableDbReconnectEventEnum.CommandFailure:
                    WriteTrace("DbConnectionChange", "Command failure - " + (e.Exception != null ? e.Exception.ToString() : "None"), _configurationServices);
                    LogErrorToEventLog("-1",
                                       string.Format(SchedRes.DB_COMMAND_FAILURE_EVT_MSG, Environment.NewLine,
                                                                                          e.Exception != null ? e.Exception.ToString() : "Unknown Exception"),
                                       GetType().Name, isInformational: false);
                    break;
            } ;
        }

        /// <summary>
        /// With an exception, its text is appended after a CRLF; with null, the resource message is
        /// returned alone.
        /// </summary>
        private static string FormatConnectionLossMessage(Exception ex)
        {
            if (ex == null)
            {
                return SchedRes.DB_CONNECT_LOST_EVT_MSG;
            }

            return SchedRes.DB_CONNECT_LOST_EVT_MSG + "\r\nException - " + ex.ToString();
        }

        /// <summary>
        /// Writes at most one loss entry until a Connected event clears the flag.
        /// </summary>
        private void LogDbConnectionLoss(string message)
        {
            if (_dbConnectionLossLogged)
            {
                return;
            }

            _dbConnectionLossLogged = true;
            LogErrorToEventLog("-1", message, GetType().Name, isInformational: false);
        }

        #endregion
        #region Monitor Housekeeping Methods
        /// <summary>
        /// Rereads every row on each run so that changes to existing rows are seen. Example: rows A
        /// (enabled, untracked), B (disabled, tracked) and C (paused tenant) start A and stop B. C
        /// is left out of processedMonitors, so RemoveDeletedMonitors stops its listener too. While
        /// disconnected nothing is added or removed, so running listeners are kept through an
        /// outage.
        /// </summary>
        private async Task LoadMonitorItems()
        {
            WriteTrace("LoadMonitorItems", "Enter", _configurationServices);
            List<MonitorEntity> processedMonitors = new List<MonitorEntity>();
            try
            {
                if (_dbConnected)
                {
                    foreach (MonitorEntity monitor in await _durableDbConnection.RetrieveAll<MonitorEntity>())
                    {
                        if (_tenantPause.IsPaused(monitor.TenantId))
                        {
                            WriteTrace("LoadMonitorItems", "Paused Tenant - " + CreateHashIDFromMonitorEntity(monitor), _configurationServices);
                            continue;
                        }

                        if (monitor.Enabled)
                        {
                            // Rows that are already tracked are left alone, so a change to fields
                            // other than tenant, job and TfmHash keeps the existing listener.
                            if (GetMonitorAggregate(monitor) == null)
                            {
                                WriteTrace("LoadMonitorItems", "Initialise - " + CreateHashIDFromMonitorEntity(monitor), _configurationServices);
                                await InitialiseMonitor(monitor);
                            }
                        }
                        else
                        {
                            WriteTrace("LoadMonitorItems", "Disable - " + CreateHashIDFromMonitorEntity(monitor), _configurationServices);
                            DisableMonitor(monitor);
                        }
                        processedMonitors.Add(monitor);
                    }
                    RemoveDeletedMonitors(processedMonitors);
                }
                WriteTrace("LoadMonitorItems", "Exit", _configurationServices);
            }
            catch (Exception er)
            {
                WriteTrace("LoadMonitorItems", "Exception - " + er.ToString(), _configurationServices);
                // Rethrown so MonitorTableChangeTimePrivate writes it to the event log; rows after
                // the failing one are not processed, and removals are skipped for this run.
                throw;
            }
        }
        /// <summary>
        /// Matches by the hash triple (tenant, job and TfmHash); aggregates whose row is absent or
        /// was skipped are stopped.
        /// </summary>
        private void RemoveDeletedMonitors(List<MonitorEntity> processedMonitors)
        {
            WriteTrace("RemoveDeletedMonitors", "Enter", _configurationServices);
            // Monitors() walks a copy of the keys, so the removal inside DisableMonitor does not
            // disturb this loop.
            foreach (ListenMonitorAggregate aliveMonitorAggregate in Monitors())
            {
                if (!processedMonitors.Exists(delegate (MonitorEntity i)
                {
                    return aliveMonitorAggregate.IsMonitor(i);
                }))
                {
                    WriteTrace("RemoveDeletedMonitors", "Removing - " + aliveMonitorAggregate.HashID, _configurationServices);
                    DisableMonitor(aliveMonitorAggregate.Monitor);
                }
            }
            WriteTrace("RemoveDeletedMonitors", "Exit", _configurationServices);
        }
        /// <summary>
        /// Looks the row up by tenant, job and TfmHash; an untracked row yields only a warning
        /// trace, which is the normal case for a disabled row that was never started.
        /// </summary>
        private void DisableMonitor(MonitorEntity monitor)
        {
            WriteTrace("DisableMonitor", "Enter", _configurationServices);
            ListenMonitorAggregate monitorAggregate = GetMonitorAggregate(monitor);
            if (monitorAggregate != null)
            {
                DisableMonitor(monitorAggregate);
            }
            else
            {
                WriteTrace("DisableMonitor", "WARNING Monitor null - " + CreateHashIDFromMonitorEntity(monitor), _configurationServices);

            }
            WriteTrace("DisableMonitor", "Exit", _configurationServices);
        }
        /// <summary>
        /// Unsubscribes before disconnecting so that a late Received event from this listener no
        /// longer reaches OnListenedReceived, then drops the entry by its HashID.
        /// </summary>
        private void DisableMonitor(ListenMonitorAggregate aliveListener)
        {
            WriteTrace("DisableMonitor", "Found ListenerAggregate - " + aliveListener.HashID, _configurationServices);
            IListener listener = aliveListener.Listener;
            listener.Received -= OnListenedReceived;
            listener.Disconnect();
            WriteTrace("DisableMonitor", "Disconnected - " + aliveListener.HashID, _configurationServices);
            _monitors.RemoveSafe(aliveListener.HashID);
        }
        /// <summary>
        /// The aggregate is stored and the handler attached before Listen, so events raised during
        /// or right after Listen find it through TryGetMonitor. It stays tracked even when Listen
        /// fails, so later loads do not start it again.
        /// </summary>
        private async Task InitialiseMonitor(MonitorEntity monitor)
        {
            WriteTrace("InitialiseMonitor", "Enter", _configurationServices);
            ListenMonitorAggregate aggregate = await InitMonitorAggrregate(monitor);
            if (aggregate != null)
            {
                WriteTrace("InitialiseMonitor", "ListenMonitorAggregate Created", _configurationServices);
                _monitors.MergeSafe(aggregate.HashID, aggregate);
                aggregate.Listener.Received += OnListenedReceived;
                bool IsSuccessfulListenCall = AttemptConnectionMethod(delegate () { aggregate.Listener.Listen(); }, aggregate);
                WriteTrace("InitialiseMonitor", string.Format("ListenMonitorAggregate Listen Called - {0}", IsSuccessfulListenCall? "SUCCESS" : "FAILED"), _configurationServices);
            }
            WriteTrace("InitialiseMonitor", "Exit", _configurationServices);
        }
        /// <summary>
        /// Success marks the aggregate eConnected. A failure is logged to the event log only on the
        /// change into eFatality, so a listener that keeps failing logs once until a success resets
        /// its status; every failure returns false.
        /// </summary>
        private bool AttemptConnectionMethod(Action connectionAction, ListenMonitorAggregate monitorItem)
        {
            try
            {
                connectionAction();
                monitorItem.LastStatus = eConnectionChangeEnum.eConnected;
                return true;
            }
            catch (Exception er)
            {
                if (monitorItem.LastStatus != eConnectionChangeEnum.eFatality)
                {
                    monitorItem.LastStatus = eConnectionChangeEnum.eFatality;
                    string eventSourceMessage = string.Format(SchedRes.MONITOR_CONNECTION_EVENT_EXCEPTION, ResourceEnumConverter.ConvertToString(monitorItem.Monitor.Type),
                                                                         monitorItem.Monitor.JobId,
                                                                         Environment.NewLine,
                                                                         er.Message);
                    LogErrorToEventLog("-1", eventSourceMessage, er.GetType().Name, isInformational: false);
                    WriteTrace("AttemptConnectionMethod", "CheckConnection - EXCEPTION - " + monitorItem.HashID + " - " + er.ToString(), _configurationServices);
                }
                return false;
            }
        }
        /// <summary>
        /// Any failure, whether loading the job definition or in the factory, is traced and turned
        /// into null, so the row stays untracked and the next load tries it again.
        /// </summary>
        private async Task<ListenMonitorAggregate> InitMonitorAggrregate(MonitorEntity monitor)
        {
            string hashId = CreateHashIDFromMonitorEntity(monitor);
            WriteTrace("InitMonitorAggrregate", "Enter - " + hashId, _configurationServices);
            try
            {
                    IListener listener = _listenerFactory.GetListener(monitor.Type, hashId, await GetTransformDefinition(monitor.JobId, monitor.TfmHash));
                return new ListenMonitorAggregate(hashId) { Monitor = monitor,
                                                            Listener = listener};
            }
            catch (Exception er)
            {
                WriteTrace("InitMonitorAggrregate", "EXCEPTION - " + hashId + " - " + er.ToString(), _configurationServices);
                return null;
            }
        }
        /// <summary>
        /// Events are dropped while the database is reported down or when the HashId is no longer
        /// tracked. Otherwise LastResponse is stamped with local time, and the job id is passed to
        /// _eventToRaise on the thread that raised the event.
        /// </summary>
        private void OnListenedReceived(object sender, ListenerEventArgs e)
        {
            WriteTrace("listener_Received", "Enter - HashId - " + e.HashId, _configurationServices);
            if (_dbConnected)
            {
                ListenMonitorAggregate monitorAggregate = TryGetMonitor(e.HashId);
                if (monitorAggregate != null)
                {
                    monitorAggregate.LastResponse = DateTime.Now;
                    WriteTrace("listener_Received", "Raising Event - HashId - " + e.HashId, _configurationServices);
                    _eventToRaise(monitorAggregate.Monitor.JobId);
                    WriteTrace("listener_Received", "Raised Event - HashId - " + e.HashId, _configurationServices);
                }
            }
        }
        /// <summary>
        /// Example: TenantId t1, JobId J42 and TfmHash ab give "t1-J42-ab"; this string is the
        /// _monitors key and the id handed to the listener factory.
        /// </summary>
        private string CreateHashIDFromMonitorEntity(MonitorEntity entity)
        {
            return $"{entity.TenantId}-{entity.JobId}-{entity.TfmHash}";
        }
        /// <summary>
        /// Default event action: starts IntManEng.exe for a DTO that carries only the job id.
        /// Failures go to the event log and are not rethrown, so the listener's event call does not
        /// fail.
        /// </summary>
        private void RunIntegrationManager(string jobId)
        {
            WriteTrace("RunIntegrationManager", "JobId - " + jobId, _configurationServices);
            JobScheduleDTO job = new JobScheduleDTO() { JobId = jobId };

            try
            {
                IntManProcessRunner.RunIntegrationManager(procInfo: job,
                                                          configurationServices: _configurationServices,
                                                          logonReader: null,
                                                          imanProcessExecutable: "IntManEng.exe");
                WriteTrace("RunIntegrationManager", "SUCCESS JobId - " + jobId, _configurationServices);
            }
            catch (Exception er)
            {
                WriteTrace("RunIntegrationManager", "EXCEPTION JobId - " + jobId, _configurationServices);
                LogErrorToEventLog("-1", string.Format(SchedRes.MONITOR_INTMAN_ENG_EXCEPTION,
                                                                                            jobId,
                                                                                            Environment.NewLine,
                                                                                            er.Message),
                                                                                            er.Source, isInformational: false, 
                                                                                            configurationServices : _configurationServices);
            }
        }

        /// <summary>
        /// Opens the whole job definition for the job and picks the transform whose hash equals the
        /// monitor's TfmHash.
        /// </summary>
        private async Task<TransformDefinition> GetTransformDefinition(string jobId, string hashId)
        {
            return (await _jobDefinitionLoader.OpenJobDefinition(jobId)).TransformDefinitionByHash(hashId);
        }

        /// <summary>
        /// Linear scan returning the first tracked aggregate with the same tenant, job and TfmHash,
        /// or null when there is none.
        /// </summary>
        private ListenMonitorAggregate GetMonitorAggregate(MonitorEntity monitorEntity)
        {
            foreach (ListenMonitorAggregate monitorAggregate in Monitors())
            {
                if (monitorAggregate.IsMonitor(monitorEntity))
                {
                    return monitorAggregate;
                }
            }
            return null;
        }
        private IEnumerable<ListenMonitorAggregate> Monitors()
        {
            // Copies the keys first so that callers may remove entries while iterating; keys
            // removed after the copy are skipped by the null check.
            string[] monitorKeys = new string[_monitors.Keys.Count];
            _monitors.Keys.CopyTo(monitorKeys, 0);
            foreach (string key in monitorKeys)
            {
                ListenMonitorAggregate monitorAggregate = TryGetMonitor(key);
                if (monitorAggregate != null)
                {
                    yield return monitorAggregate;
                }
            }
        }
        /// <summary>
        /// Returns null when the key is absent.
        /// </summary>
        private ListenMonitorAggregate TryGetMonitor(string monitorKey)
        {
            ListenMonitorAggregate monitorAggregate;
            _monitors.TryGetValue(monitorKey, out monitorAggregate);
            return monitorAggregate;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Skipped once Shutdown has set _isDisposed, because Change on a disposed Timer throws
        /// ObjectDisposedException; the period stays infinite, so each arming fires once.
        /// </summary>
        private void ChangeTimerTimeout(Timer timer, int dueTime)
        {
            if(!_isDisposed)
            {
                timer.Change(dueTime, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Most callers pass no ConfigurationServices, so a new one over FileSystem and
        /// WindowsConfigurationProvider is built for each entry.
        /// </summary>
        private static void LogErrorToEventLog(string resultCode, string message, string source, bool isInformational, 
                                               ConfigurationServices configurationServices = null)
        {
            ErrorEntry er = new ErrorEntry() { LogType = LogEntryType.NonTransformSpecific, ResultCode = resultCode, Source = source, ErrorReason = message };
            configurationServices = configurationServices == null? new ConfigurationServices(new FileSystem(),  new WindowsConfigurationProvider()) : configurationServices;
            new EventLogWriter(configurationServices).WriteErrorToEventLog(er, isInformational);
        }
        #region TRACE
        /// <summary>
        /// Joins the two parts as "method - message"; the flag check here skips the formatting when
        /// tracing is off.
        /// </summary>
        private static void WriteTrace(string method, string message, ConfigurationServices configurationServices)
        {
            if (_writeTrace)
            {
                WriteTrace(string.Format("{0} - {1}", method, message), configurationServices);
            }
        }
        /// <summary>
        /// Each line written to Monitor.log is prefixed with the managed thread id; with a debugger
        /// attached, it is also echoed to Trace with the time of day.
        /// </summary>
        private static void WriteTrace(string message, ConfigurationServices configurationServices)
        {
            if (_writeTrace)
            {
                if (Debugger.IsAttached)
                {
                    Trace.WriteLine(string.Format("{0} - {1}", DateTime.Now.ToLongTimeString(), message));
                }
                TraceUtility.WriteToTrace(TRACE_FILE, string.Format("{0} - {1}", Thread.CurrentThread.ManagedThreadId, message), configurationServices);
            }
        }
        /// <summary>
        /// Changes _writeTrace only when the setting exists; a value that is not a boolean sets it
        /// false, and an absent setting leaves the previous value.
        /// </summary>
        private void SetTrace()
        {
            if (ConfigurationUtil.HasConfigSetting(TRACE_CONFIG))
            {
                bool.TryParse(ConfigurationUtil.ConfigurationSetting(TRACE_CONFIG), out _writeTrace);
            }
        }
        #endregion
        #endregion
        #region IDisposable
        /// <summary>
        /// Runs only once. _isDisposed is set first so that a table load still in flight no longer
        /// re-arms its timer. Each timer is disposed with a wait handle, and both handles are
        /// awaited, so queued timer callbacks finish before the remaining listeners are
        /// disconnected and removed.
        /// </summary>
        public void Shutdown() //can use dispose if required.
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _durableDbConnection.Dispose();
            _monitorTableChangeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _listenerCheckConnectionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            WaitHandle timerEvent = new AutoResetEvent(false);
            _monitorTableChangeTimer.Dispose(timerEvent);
            WaitHandle checkTimerEvent = new AutoResetEvent(false);
            _listenerCheckConnectionTimer.Dispose(checkTimerEvent);
            timerEvent.WaitOne();
            checkTimerEvent.WaitOne();
            foreach (ListenMonitorAggregate monitorAggregate in Monitors())
            {
                DisableMonitor(monitorAggregate);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path shuts down; the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shutdown();
            }
        }
        ~MonitorLoader()
        {
            Dispose(false);
        }
        #endregion
        #region ListenerAggregateClass
        /// <summary>
        /// Pairs a monitor row with its listener under the HashID key; LastStatus starts as
        /// eDisconnected and is updated by AttemptConnectionMethod.
        /// </summary>
        class ListenMonitorAggregate
        {
                public ListenMonitorAggregate(string hashID) 
                {
                HashID = hashID; 
                LastStatus = eConnectionChangeEnum.eDisconnected;
            }

            public DateTime LastResponse { get; set; }
            public string HashID { get; private set; }
            public IListener Listener { get; set; }
            public MonitorEntity Monitor { get; set; }
            public eConnectionChangeEnum LastStatus { get; set; }

            /// <summary>
            /// Compares the tenant, job and TfmHash fields directly, so Monitor must be set before
            /// this is called.
            /// </summary>
            public bool IsMonitor(MonitorEntity monitor)
            {
                return monitor.TenantId == this.Monitor.TenantId && 
                       monitor.JobId == this.Monitor.JobId && 
                       monitor.TfmHash == this.Monitor.TfmHash;
            }
        }
        #endregion
    }
}

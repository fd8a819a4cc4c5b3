/*
 * Watches one directory for the file events named in a FileWatcherConfig, and for each accepted
 * burst of events starts the configured job through IntManProcessRunner one second later on a
 * timer thread. Every watcher event goes into TriggerProcess. TriggerProcess drops any event that
 * arrives within one second of the last accepted one, then parks a new Timer in _currentTimers
 * under a random free id. When the timer fires, RunIntegrationManager runs the job, logs any
 * failure to the error queue, and removes and disposes its own timer. Tracing to a log file is on
 * only when a configuration switch parses as true.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;


namespace Pelrobex.Scheduler
{
    internal class FileWatcher : IDisposable
    {
        private const string TRACE_FILE = "FileWatch.log";
        private const string TRACE_CONFIG = "FILEWATCHTRC";
        /// <summary>
        /// Negative so it can be added to DateTime.Now as a look-back window; its absolute value,
        /// 1000 ms, is also the delay before the job runs.
        /// </summary>
        private const int FILESYS_MULTI_EVENTS_TIME_THRESHOLD = -1000;

        private readonly FileWatcherConfig _watcherConfig;
        /// <summary>
        /// Serialises TriggerProcess so the timestamp check and the timestamp update happen as one
        /// step when events arrive at the same time.
        /// </summary>
        private readonly object _syncLock = new object();
        private FileSystemWatcher _watcher;
        private bool _writeTrace;

        /// <summary>
        /// Time of the last accepted event; MinValue lets the first event always pass the duplicate
        /// check.
        /// </summary>
        private DateTime _lastEventTimeStamp = DateTime.MinValue;

        /// <summary>
        /// Pending timers keyed by an int id; the id is also passed to the timer as its state, so
        /// the callback can find and remove its own entry. All access goes through SyncRoot.
        /// </summary>
        private Hashtable _currentTimers = new Hashtable();

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public FileWatcher(FileWatcherConfig fileWatchConfig)
        {
            try
            {
                // Runs first because WriteTrace, called just below, reads _writeTrace.
                SetTrace();

                // Assigned before the watcher is built so the catch block can pass the config on
                // to the exception.
                _watcherConfig = fileWatchConfig;

                WriteTrace("FileWatch - Creating Watch - " + _watcherConfig.Path + " - " + Convert.ToInt32(_watcherConfig.WatcherType).ToString() + " - " + _watcherConfig.Filter);

                _watcher = new FileSystemWatcher();
                // Setting Path throws ArgumentException when the directory does not exist. The
                // catch turns it into InvalidFileWatchPathException, and the loader relies on that
                // type to park the config for a later retry.
                _watcher.Path = _watcherConfig.Path;

                _watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;

                _watcher.Filter = _watcherConfig.Filter;

                // WatcherType is a flag set, and each bit present wires its event. For example,
                // Created|Changed (1|4 = 5) wires Created and Changed but not Deleted or Renamed;
                // Changed, Created and Deleted all share OnChanged.
                if ((_watcherConfig.WatcherType & WatcherChangeTypes.Changed) == WatcherChangeTypes.Changed)
                    _watcher.Changed += OnChanged;

                if ((_watcherConfig.WatcherType & WatcherChangeTypes.Created) == WatcherChangeTypes.Created)
                    _watcher.Created += OnChanged;

                if ((_watcherConfig.WatcherType & WatcherChangeTypes.Deleted) == WatcherChangeTypes.Deleted)
                    _watcher.Deleted += OnChanged;

                if ((_watcherConfig.WatcherType & WatcherChangeTypes.Renamed) == WatcherChangeTypes.Renamed)
                    _watcher.Renamed += OnRenamed;

                _watcher.Error += WatcherOnError;

                // Enabled only after every handler is attached, so no event is raised before the
                // handlers are in place.
                _watcher.EnableRaisingEvents = true;
            }
            catch (ArgumentException ex)
            {
                WriteTrace("FileWatch - Creating Watch Error - " + ex);

                throw new InvalidFileWatchPathException(ex, _watcherConfig);
            }
        }

        #region IDisposable implementation

        ~FileWatcher()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the FileSystemWatcher; the finalizer path
        /// touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _watcher.Dispose();
                _watcher = null;
            }
        }

        #endregion

        #region Properties

        public FileWatcherConfig Config
        {
            get { return _watcherConfig; }
        }

        #endregion

        #region Event Handlers

        private void OnRenamed(object source, RenamedEventArgs e)
        {
            TriggerProcess(e.FullPath, e.ChangeType);
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            TriggerProcess(e.FullPath, e.ChangeType);
        }

        /// <summary>
        /// Both event handlers end here. The path and change type are used only for tracing,
        /// because the job run reads nothing but _watcherConfig.
        /// </summary>
        private void TriggerProcess(string path, WatcherChangeTypes changeType)
        {
            try
            {
                WriteTrace("FileWatch - Event Raised - " + _lastEventTimeStamp.ToString() + " - " + path + " - " + changeType.ToString());

                lock (_syncLock)
                {
                    // important!  don't process duplicate events - this can happen for a single file event
                    // due to the file watcher recording multiple events for the same operation!
                    if (_lastEventTimeStamp >= DateTime.Now.AddMilliseconds(FILESYS_MULTI_EVENTS_TIME_THRESHOLD))
                    {
                        WriteTrace("FileWatch - Event Raised (Within Threshold) - " + _lastEventTimeStamp.ToString() + " - " + path + " - " + changeType.ToString());
                        return;
                    }
                    else
                    {
                        WriteTrace("FileWatch - Event Raised (Initialising Timer) - " + _lastEventTimeStamp.ToString() + " - " + path + " - " + changeType.ToString());

                        // reset this timer as we have a valid event now!
                        _lastEventTimeStamp = DateTime.Now;

                        Timer oCurrTimer = null;

                        lock (_currentTimers.SyncRoot)
                        {
                            int timerId = 0;

                            // Draws until it gets an id that is not already a key, so no two
                            // pending timers share an entry.
                            do
                            {
                                timerId = RandomUtils.RandomInteger(0, 1000);
                            } while (_currentTimers.ContainsKey(timerId));

                            // Created with Timeout.Infinite so it cannot fire before it is added
                            // to the table, where its callback looks it up.
                            oCurrTimer = new Timer(RunIntegrationManager, timerId, Timeout.Infinite,
                                                   Timeout.Infinite);

                            _currentTimers.Add(timerId, oCurrTimer);
                        }

                        //schedule a timer that will fire the integration...
                        oCurrTimer.Change(Math.Abs(FILESYS_MULTI_EVENTS_TIME_THRESHOLD), Timeout.Infinite);

                        WriteTrace("FileWatch - Event Raised (Raising Timer) - " + _lastEventTimeStamp.ToString() + " - " + path + " - " + changeType.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                WriteTrace("FileWatch - OnChange Event Raised ERROR - " + ex);
                throw;
            }
        }

        /// <summary>
        /// Runs on a timer thread. Any exception from starting the process is logged and
        /// swallowed, as one rethrown here would go unhandled and end the process; the finally
        /// block removes the timer.
        /// </summary>
        private void RunIntegrationManager(object stateInfo)
        {
            // The cast always succeeds because FileWatcherConfig implements IJobScheduleEntity;
            // the runner receives the config itself as the job.
            var watcherConfig = (IJobScheduleEntity)_watcherConfig;

            WriteTrace("FileWatch - Running Event - " + watcherConfig.JobId);

            IntManProcessRunner runner = new IntManProcessRunner();

            try
            {
                runner.RunIntegrationManager(watcherConfig);
            }
            catch (System.ComponentModel.Win32Exception winEx)
            {
                // A Win32Exception is logged with its native error code as the result code; the
                // general catch below uses the full exception text instead.
                WriteError(string.Format(SchedRes.FILE_WATCH_IMAN_PROC_RUN_EXCEPTION, _watcherConfig.WatcherId, Environment.NewLine, winEx.Message),
                               winEx.NativeErrorCode.ToString(),
                               winEx.Source);

                WriteTrace("FileWatch - Running Event (Win32Exception) - " + watcherConfig.JobId + " - " + winEx);
            }
            catch (Exception ex)
            {
                WriteError(string.Format(SchedRes.FILE_WATCH_IMAN_PROC_RUN_EXCEPTION, _watcherConfig.WatcherId, Environment.NewLine, ex.Message),
                               ex.ToString(),
                               ex.Source);

                WriteTrace("FileWatch - Running Event (EXCEPTION) - " + watcherConfig.JobId + " - " + ex);

                // The finally block still runs after this return, so the timer is cleaned up on
                // failure as well.
                return;
            }
            finally
            {
                // The state is the id that TriggerProcess gave the timer when it created it.
                int timerId = (int)stateInfo;

                WriteTrace("FileWatch - Running Event (Cleaning Up Timer) - " + watcherConfig.JobId);

                Timer oAssocTimer = null;
                lock (_currentTimers.SyncRoot)
                {
                    // cleanup the timers that have fired...
                    if (_currentTimers.ContainsKey(timerId))
                    {
                        oAssocTimer = (Timer)_currentTimers[timerId];
                        _currentTimers.Remove(timerId);
                    }
                }

                // Disposed outside the lock; by now the timer has been taken out of the table.
                oAssocTimer.Dispose();
                oAssocTimer = null;
            }
        }

        // this triggers when any aspect of the watcher has some sort of system failure e.g. the specified file directory is unavailable
        private void WatcherOnError(object sender, ErrorEventArgs e)
        {
            Exception ex = e.GetException();

            // Only logs the failure; the watcher is not rebuilt here. A directory that disappears
            // is picked up by the loader's path check.
            WriteError(string.Format(SchedRes.FILE_WATCH_IMAN_SYSTEM_ERROR, _watcherConfig.WatcherId, Environment.NewLine, ex.Message),
                                   ex.GetType().Name,
                                   ex.Source);

            WriteTrace("FileWatch - SystemError - " + _watcherConfig.JobId + " - " + ex.GetType().Name + " - " + ex.Message);
        }

        /// <summary>
        /// Each error goes to the log queue as an ERROR entry, with the watcher's JobId as the
        /// process id.
        /// </summary>
        private void WriteError(string errorReason, string resultCode, string source)
        {
            ErrorEntry oErrorEntry = new ErrorEntry()
            {
                ErrorReason = errorReason,
                LogType = LogEntryType.ERROR,
                ResultCode = resultCode,
                ProcessId = _watcherConfig.JobId,
                Source = source
            };

            QueueSend oLogWriter = new QueueSend();
            oLogWriter.WriteEntry(oErrorEntry);
        }
        #endregion

        private void WriteTrace(string message)
        {
            if (_writeTrace)
                TraceUtility.WriteToTrace(TRACE_FILE, message);
        }

        /// <summary>
        /// Leaves tracing off when the setting is absent; Boolean.TryParse also yields false when
        /// the value is not a valid boolean.
        /// </summary>
        private void SetTrace()
        {
            if (ConfigurationUtil.HasConfigSetting(TRACE_CONFIG))
                Boolean.TryParse(ConfigurationUtil.ConfigurationSetting(TRACE_CONFIG), out _writeTrace);
        }
    }
}

/*
 * Keeps a set of file watchers in step with the file-event rows in the durable database, and keeps
 * checking that each watcher's directory exists. Two one-shot timers drive it. The table timer
 * fires at once and then reloads all rows, adding, rebuilding or removing watchers keyed by tenant
 * and watcher id. The path timer disables or recreates watchers as their directories vanish or
 * return. Each callback re-arms its own timer only when it finishes, and database connection
 * events gate loading through _dbConnected. Shutdown stops both timers, waits for running work and
 * disposes every watcher.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.FileEvents;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Trace = System.Diagnostics.Trace;
using DomainFileEvent = Pelrobex.Data.Repository.FileEvents.FileEvent;

namespace Pelrobex.Scheduler.FileWatch
{
    public class FileWatchLoader : IDisposable
    {
        /// <summary>
        /// Default gap between table reloads, measured from the end of one load to the start of the
        /// next, because the timer is re-armed in the finally block.
        /// </summary>
        private const int FILEWATCH_TABLE_CHECK_INTERVAL_MS = 5000;
        /// <summary>
        /// Also the delay before the first path check, since the constructor uses it as that
        /// timer's initial due time.
        /// </summary>
        private const int FILEWATCH_LAST_EVENT_CHECK_INTERVAL_MS = 150000; // 2.5 mins
        private const string FILE_WATCH_APP_NAME = "FileWatchLoader";
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly IDurableDbProxy _durableDbConnection;
        /// <summary>
        /// Live watchers keyed by FileWatchKey. An entry whose path was rejected stays here with
        /// IsEnabled false and no FileWatcher, so the path check can bring it back.
        /// </summary>
        private ConcurrentDictionary<string, FileWatchAggregate> _fileWatchers = new ConcurrentDictionary<string, FileWatchAggregate>();
        /// <summary>
        /// Static, so one trace switch is shared by every instance, and each constructor's SetTrace
        /// may overwrite it.
        /// </summary>
        private static bool _writeTrace;
        private const string TRACE_FILE = "FileWatch.log";
        private const string TRACE_CONFIG = "FILEWATCHTRC";
        private Timer _filewatchTableChangeTimer;
        private Timer _listenerCheckConnectionTimer;
        private int _filewatchTableCheckIntervalMilliseconds;
        private int _filewatchLastEventCheckIntervalMilliseconds;
        /// <summary>
        /// Only DbConnectionChange sets this. It starts false, so table loads do nothing until a
        /// Connected event has arrived.
        /// </summary>
        private bool _dbConnected;
        /// <summary>
        /// True from the first logged disconnect until the next Connected event. It keeps loss
        /// logging to one entry per outage and marks that a restore message is due.
        /// </summary>
        private bool _dbConnectionLossLogged;
        private Action<IJobScheduleEntity, ConfigurationServices> _eventToRaise;
        /// <summary>
        /// Set by Shutdown; after that ChangeTimerTimeout no longer re-arms either timer.
        /// </summary>
        private bool _isDisposed;
        private Task _tableLoadTask;
        private readonly ConfigurationServices _configurationServices;
        private readonly IMessageQueueFactory _messageQueueFactory;
        private readonly IFileSystemFactory _fileSystemFactory;
        private readonly SchedulerTenantActiveTimes _activeTimes;
        private readonly SchedulerTenantPause _tenantPause;
        /// <summary>
        /// Created by WriteLogEntry on first use and reused for later entries.
        /// </summary>
        private Log.ILogPersister _logPersister;

        public FileWatchLoader(IDurableDbProxy durableDbProxy, Action<IJobScheduleEntity, ConfigurationServices> eventToRaise, ConfigurationServices configurationServices, IMessageQueueFactory messageQueueFactory, IFileSystemFactory fileSystemFactory, int tableCheckIntervalMS = FILEWATCH_TABLE_CHECK_INTERVAL_MS, int lastEventCheckIntervalMS = FILEWATCH_LAST_EVENT_CHECK_INTERVAL_MS, SchedulerTenantActiveTimes activeTimes = null,
            SchedulerTenantPause tenantPause = null)
        {
            _configurationServices = configurationServices;
            _messageQueueFactory = messageQueueFactory;
            _fileSystemFactory = fileSystemFactory;
            _activeTimes = activeTimes ?? new SchedulerTenantActiveTimes();
            _tenantPause = tenantPause ?? new SchedulerTenantPause();
            _eventToRaise = eventToRaise;
            _durableDbConnection = durableDbProxy;

            // Subscribed before the timers start, because this handler is the only thing that sets
            // _dbConnected, which every load checks.
            _durableDbConnection.ConnectionChanged += DbConnectionChange;

            _filewatchTableCheckIntervalMilliseconds = tableCheckIntervalMS;
            _filewatchLastEventCheckIntervalMilliseconds = lastEventCheckIntervalMS;
            SetTrace();
            // Both timers are one-shot (period -1). The table check is due immediately and the
            // path check after the full check interval, and each callback re-arms its own timer.
            _filewatchTableChangeTimer = new Timer(FileWatchTableChangeTimerCallback, null, 0, -1);
            _listenerCheckConnectionTimer = new Timer(FileWatchCheckPathTimerCallback, null, _filewatchLastEventCheckIntervalMilliseconds, -1);
        }
        
        private void FileWatchTableChangeTimerCallback(object state)
        {
            // The task is not awaited, so the callback returns at the first await; exceptions are
            // handled inside and the timer is re-armed only when the load completes. The task is
            // kept so Shutdown can wait for it.
            _tableLoadTask = FileWatchTableChangeTimePrivate();
        }

        private async Task FileWatchTableChangeTimePrivate()
        {
            WriteTrace("FileWatchTableChangeTimePrivate", "Enter", _configurationServices);
            try
            {
                // Keeps the timer disarmed for the whole load. The finally block re-arms it only
                // after the awaited load has finished, whether it succeeded or failed.
                ChangeTimerTimeout(_filewatchTableChangeTimer, -1);
                await LoadFileEventsItems();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the timer is still re-armed and the next
                // pass retries the load.
                LogErrorToEventLog("-1", string.Format(SchedRes.FILE_WATCH_TABLE_CHECK_EXCEPTION, Environment.NewLine, ex.ToString()), ex.Source, false);
                WriteTrace("FileWatchTableChangeTimePrivate", "ERROR - " + ex.ToString(), _configurationServices);
            }
            finally
            {
                ChangeTimerTimeout(_filewatchTableChangeTimer, _filewatchTableCheckIntervalMilliseconds);
                WriteTrace("FileWatchTableChangeTimePrivate", "Exit", _configurationServices);
            }
        }

        /// <summary>
        /// Moves each tracked watcher between enabled and disabled. Enabled with an existing
        /// directory only refreshes LastSuccess. Enabled with a missing directory is disabled and
        /// its watcher disposed. Disabled with an existing directory gets a new FileWatcher.
        /// Disabled with a missing directory is left alone.
        /// </summary>
        private void FileWatchCheckPathTimerCallback(object state)
        {
            WriteTrace("FileWatchCheckPathTimerCallback", "Enter", _configurationServices);
            try
            {
                // Disarmed for the pass and re-armed in finally, so path checks never overlap each
                // other.
                ChangeTimerTimeout(_listenerCheckConnectionTimer, -1);
                // Enumerating a ConcurrentDictionary tolerates table loads adding or removing
                // entries during the loop.
                foreach (var fileWatchEntry in _fileWatchers)
                {
                    var fileWatch = fileWatchEntry.Value;
                    if (fileWatch != null)
                    {
                        var fileSystem = _fileSystemFactory.Get(fileWatch.FileWatcherConfig.FileSystemId);
                        var isValid = IsPathValid(fileSystem, fileWatch.FileWatcherConfig.Path);
                        if (fileWatch.IsEnabled && isValid)
                        {
                            fileWatch.LastSuccess = DateTime.Now;
                        }
                        else
                        {
                            if (fileWatch.IsEnabled && !isValid)
                            {
                                // Marking the entry disabled is what lets the branch below rebuild
                                // the watcher once the directory exists again.
                                fileWatch.IsEnabled = false;
                                fileWatch.FileWatcher?.Dispose();
                                fileWatch.FileWatcher = null;
                                WriteLogEntry(fileWatch.FileWatcherConfig.JobId, FILE_WATCH_APP_NAME, string.Format(GlobalResources.FileWatcher_Msg_LinkInvalid, fileWatch.FileWatcherConfig.Path, fileWatch.FileWatcherConfig.WatcherId), 1);
                            }

                            if (!fileWatch.IsEnabled && isValid)
                            {
                                // Any leftover watcher is disposed before the replacement is
                                // assigned.
                                fileWatch.FileWatcher?.Dispose();
                                fileWatch.LastSuccess = DateTime.Now;
                                fileWatch.IsEnabled = true;
                                fileWatch.FileWatcher =
                                    new FileWatcher(fileWatch.FileWatcherConfig,
                                        SchedulerLogTenant.Provider,
                                        _messageQueueFactory,
                                        _configurationServices,
                                        fileSystem,
                                        _eventToRaise,
                                        _activeTimes.ForTenant(fileWatch.FileWatcherConfig.TenantId));
                                WriteLogEntry(fileWatch.FileWatcherConfig.JobId, FILE_WATCH_APP_NAME, string.Format(GlobalResources.FileWatcher_Msg_LinkValid, fileWatch.FileWatcherConfig.Path, fileWatch.FileWatcherConfig.WatcherId), -1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message goes to the event log here; the full exception text goes to the
                // trace file.
                LogErrorToEventLog("-1", string.Format(SchedRes.MONITOR_CHECK_CONNECTION_EXCEPTION, Environment.NewLine, ex.Message), ex.Source, false);
                WriteTrace("FileWatchCheckPathTimerCallback", "ERROR - " + ex.ToString(), _configurationServices);
            }
            finally
            {
                ChangeTimerTimeout(_listenerCheckConnectionTimer, _filewatchLastEventCheckIntervalMilliseconds);
                WriteTrace("FileWatchCheckPathTimerCallback", "Exit", _configurationServices);
            }
        }

        /// <summary>
        /// Connected sets the flag and logs a restore message only if a loss was logged.
        /// Disconnected clears the flag and logs the loss once per outage. CommandFailure is logged
        /// every time and leaves the connection flag unchanged.
        /// </summary>
        private void DbConnectionChange(object sender, DurableDbReconnectEventArgs e)
        {
            WriteTrace("DbConnectionChange", "Enter - " + e.EventType, _configurationServices);
            switch (e.EventType)
            {
                case DurableDbReconnectEventEnum.Connected:
                    _dbConnected = true;
                    if (_dbConnectionLossLogged)
                    {
                        _dbConnectionLossLogged = false;
                        LogErrorToEventLog("-1", SchedRes.DB_CONNECT_RESTORE_MSG, GetType().Name, true);
                    }
                    break;
                case DurableDbReconnectEventEnum.Disconnected:
                    WriteTrace("DbConnectionChange", "Exception - " + (e.Exception != null ? e.Exception.ToString() : "None"), _configurationServices);
                    _dbConnected = false;
                    LogDbConnectionLoss(FormatConnectionLossMessage(e.Exception));
                    break;
                case DurableDbReconnectEventEnum.CommandFailure:
                    WriteTrace("DbConnectionChange", "Command failure - " + (e.Exception != null ? e.Exception.ToString() : "None"), _configurationServices);
                    LogErrorToEventLog("-1", string.Format(SchedRes.DB_COMMAND_FAILURE_EVT_MSG, Environment.NewLine, e.Exception != null ? e.Exception.ToString() : "Unknown Exception"), GetType().Name, false);
                    break;
            }
        }

        /// <summary>
        /// Appends the exception text when there is one; otherwise it returns the bare resource
        /// message.
        /// </summary>
        private static string FormatConnectionLossMessage(Exception ex)
        {
            if (ex == null)
            {
                return SchedRes.DB_CONNECT_LOST_EVT_MSG;
            }
            return $"{SchedRes.DB_CONNECT_LOST_EVT_MSG}\r\nException - {ex}";
        }

        /// <summary>
        /// Drops second and later disconnect reports until a Connected event resets the flag.
        /// </summary>
        private void LogDbConnectionLoss(string message)
        {
            if (_dbConnectionLossLogged)
            {
                return;
            }
            _dbConnectionLossLogged = true;
            LogErrorToEventLog("-1", message, GetType().Name, false);
        }

        /// <summary>
        /// Reconciles the table with _fileWatchers. New rows get a watcher, rows whose
        /// configuration differs are torn down and rebuilt, and watchers with no processed row are
        /// removed afterwards. While disconnected nothing is touched. A failed read is rethrown
        /// before the removal step, so existing watchers survive it.
        /// </summary>
        private async Task LoadFileEventsItems()
        {
            WriteTrace("LoadFileEventsItems", "Enter", _configurationServices);
            List<DomainFileEvent> processedFileEvents = new List<DomainFileEvent>();
            try
            {
                if (_dbConnected)
                {
                    foreach (var fileWatcher in await _durableDbConnection.RetrieveAll<DomainFileEvent>())
                    {
                        // A paused tenant's rows are not added to processedFileEvents, so
                        // RemoveDeletedFileEvents tears down any watcher the tenant already had.
                        // They are recreated on the first pass after the pause ends.
                        if (_tenantPause.IsPaused(fileWatcher.TenantId))
                        {
                            WriteTrace("LoadFileEventsItems", "Paused Tenant - " + fileWatcher.Id, _configurationServices);
                            continue;
                        }
                        var fileWatcherConfig = BuildFileWatchConfiguration(fileWatcher);
                        var fileWatchAggregate = GetFileWatchAggregate(FileWatchKey(fileWatcher.TenantId, fileWatcher.Id));
                        if (fileWatchAggregate == null)
                        {
                            WriteTrace("LoadFileEventsItems", "Initialise - " + fileWatcher.Id, _configurationServices);
                            InitialiseFileWatch(fileWatcherConfig);
                        }
                        else if (!FileWatcherConfigurationsEqual(fileWatchAggregate.FileWatcherConfig, fileWatcherConfig))
                        {
                            WriteTrace("LoadFileEventsItems", "Update - " + fileWatcher.Id, _configurationServices);
                            // Removal must come first, because InitialiseFileWatch uses TryAdd,
                            // which would fail while the old entry still holds the key.
                            RemoveFileWatch(fileWatchAggregate);
                            InitialiseFileWatch(fileWatcherConfig);
                        }
                        // Unchanged rows are recorded too, so the removal step below keeps their
                        // watchers.
                        processedFileEvents.Add(fileWatcher);
                    }
                    RemoveDeletedFileEvents(processedFileEvents);
                }
                WriteTrace("LoadFileEventsItems", "Exit", _configurationServices);
            }
            catch(Exception ex)
            {
                WriteTrace("LoadFileEventsItems", "Exception - " + ex.ToString(), _configurationServices);
                throw;
            }
        }

        /// <summary>
        /// TenantId and WatcherId are not compared because they make up the key the stored
        /// aggregate was found by. Any difference in the other fields forces a rebuild.
        /// </summary>
        private bool FileWatcherConfigurationsEqual(FileWatcherConfiguration config1, FileWatcherConfiguration config2)
        {
            return config1.Path == config2.Path &&
                config1.Filter == config2.Filter &&
                config1.WatcherType == config2.WatcherType &&
                config1.JobId == config2.JobId &&
                config1.LogonUser == config2.LogonUser &&
                config1.Password == config2.Password &&
                config1.FileSystemId == config2.FileSystemId;
        }

        /// <summary>
        /// A watcher survives only if a processed row matches both its Id and its TenantId, so the
        /// same watcher id under another tenant does not keep it alive.
        /// </summary>
        private void RemoveDeletedFileEvents(List<DomainFileEvent> processedFileWatches)
        {
            WriteTrace("RemoveDeletedFileEvents", "Enter", _configurationServices);
            // FileWatchers walks a snapshot of the keys, so removing entries inside this loop is
            // allowed.
            foreach (FileWatchAggregate aliveFileWatchAggregate in FileWatchers())
            {
                if (!(from fw in processedFileWatches
                        where
                        fw.Id == aliveFileWatchAggregate.FileWatcherConfig.WatcherId &&
                        fw.TenantId == aliveFileWatchAggregate.FileWatcherConfig.TenantId
                        select fw).Any())
                {
                    RemoveFileWatch(aliveFileWatchAggregate);
                }
            }
            WriteTrace("RemoveDeletedFileEvents", "Exit", _configurationServices);
        }

        private void RemoveFileWatch(FileWatchAggregate fileWatchAggregate)
        {
            WriteTrace("RemoveFileWatch", "Enter", _configurationServices);
            if (fileWatchAggregate.FileWatcher != null)
            {
                fileWatchAggregate.FileWatcher?.Dispose();
            }

            // The key is rebuilt from the stored config, so it matches the key used when the entry
            // was added.
            var removed = _fileWatchers.TryRemove(FileWatchKey(fileWatchAggregate.FileWatcherConfig), out var _);
            WriteTrace("RemoveFileWatch", (removed ? "OK" : "FAILED") + " Removed - " + fileWatchAggregate.FileWatcherConfig.WatcherId, _configurationServices);
            WriteTrace("RemoveFileWatch", "Exit", _configurationServices);
        }

        /// <summary>
        /// Joins tenant and watcher id with a hyphen: tenant 7 and watcher "abc" give "7-abc".
        /// </summary>
        private static string FileWatchKey(int tenantId, string watcherId) =>
            tenantId + "-" + watcherId;

        private static string FileWatchKey(FileWatcherConfiguration watcherConfig) =>
            FileWatchKey(watcherConfig.TenantId, watcherConfig.WatcherId);

        private FileWatchAggregate GetFileWatchAggregate(string fileWatchKey)
        {
            if (!_fileWatchers.TryGetValue(fileWatchKey, out var fileWatch))
            {
                return null;
            }
            
            return fileWatch;
        }

        /// <summary>
        /// Copies the keys to an array first and then looks each one up again. A key removed in
        /// between is skipped, because the lookup returns null.
        /// </summary>
        private IEnumerable<FileWatchAggregate> FileWatchers()
        {
            var keys = new string[_fileWatchers.Keys.Count];
            _fileWatchers.Keys.CopyTo(keys, 0);
            foreach (var key in keys)
            {
                var fileWatchAggregate = GetFileWatchAggregate(key);
                if (fileWatchAggregate != null)
                {
                    yield return fileWatchAggregate;
                }
            }
        }

        /// <summary>
        /// Ignores the request once Shutdown has begun, so a callback finishing during shutdown
        /// cannot re-arm its timer. The period is always -1, which keeps the timers one-shot.
        /// </summary>
        private void ChangeTimerTimeout(Timer timer, int dueTime)
        {
            {
                if (!_isDisposed)
                {
                    timer.Change(dueTime, -1);
                }
            }
        }

        /// <summary>
        /// Every caller in this class omits configurationServices, so each call builds a fresh
        /// ConfigurationServices for the event log writer.
        /// </summary>
        private static void LogErrorToEventLog(string resultCode, string message, string source, bool isInformational, ConfigurationServices configurationServices = null)
        {
            var log = new Log.Model.ErrorEntry
            {
                LogType = Resources.LogEntryType.NonTransformSpecific,
                ResultCode = resultCode,
                Source = source,
                ErrorReason = message
            };
            configurationServices = configurationServices ?? new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());            
            new Utils.Windows.Implementation.EventLogWriter(configurationServices).WriteErrorToEventLog(log, isInformational);
        }

        /// <summary>
        /// Prefixes the method name, giving lines such as "RemoveFileWatch - Enter".
        /// </summary>
        private static void WriteTrace(string method, string message, ConfigurationServices configurationServices)
        {
            if (_writeTrace)
            {
                WriteTrace($"{method} - {message}", configurationServices);
            }
        }

        // These events are very high volume and low priority so instead of using the logging interface support
        // a simpler approach is used via a configuration setting that just allows a file and writes to it directly
        // does not support async so will add overhead when enabled
        private static void WriteTrace(string message, ConfigurationServices configurationServices)
        {
            if (_writeTrace)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    Trace.WriteLine($"{DateTime.Now.ToLongTimeString()} - {message}");
                }
                // Prefixes the managed thread id so entries written from different timer threads
                // can be told apart.
                Log.TraceUtility.WriteToTrace(TRACE_FILE, $"{Thread.CurrentThread.ManagedThreadId} - {message}", configurationServices);
            }
        }

        /// <summary>
        /// Leaves the switch unchanged when FILEWATCHTRC is absent. A present but unparsable value
        /// sets it to false, because TryParse does that on failure.
        /// </summary>
        private void SetTrace()
        {
            if (ConfigurationUtil.HasConfigSetting(TRACE_CONFIG))
            {
                bool.TryParse(ConfigurationUtil.ConfigurationSetting(TRACE_CONFIG), out _writeTrace);
            }
        }

        /// <summary>
        /// Builds the watcher and stores it as enabled; if the key is already taken, the new
        /// watcher is disposed instead. When InvalidFileWatchPathException is thrown, a disabled
        /// entry with no watcher is stored instead, so the path check can create the watcher once
        /// the directory exists.
        /// </summary>
        private void InitialiseFileWatch(FileWatcherConfiguration watcherConfig)
        {
            try
            {
                var fileSystem = _fileSystemFactory.Get(watcherConfig.FileSystemId);                
                var fileWatcher =
                    new FileWatcher(
                        watcherConfig,
                        SchedulerLogTenant.Provider,
                        _messageQueueFactory,
                        _configurationServices,
                        fileSystem,
                        _eventToRaise,
                        _activeTimes.ForTenant(watcherConfig.TenantId));
                var fileWatchAggregate = new FileWatchAggregate
                {
                    FileWatcherConfig = watcherConfig,
                    FileWatcher = fileWatcher,
                    IsEnabled = true,
                    LastSuccess = DateTime.Now
                };                
                if (!_fileWatchers.TryAdd(FileWatchKey(watcherConfig), fileWatchAggregate))
                {
                    fileWatcher.Dispose();
                }
            }
            catch (InvalidFileWatchPathException inv)
            {
                // The result of TryAdd is ignored, so an existing entry for the key is left as it
                // is.
                _fileWatchers.TryAdd(FileWatchKey(watcherConfig), new FileWatchAggregate { FileWatcherConfig = watcherConfig, IsEnabled = false });
                WriteLogEntry(inv);
            }
        }

        /// <summary>
        /// A null logon user, password or file system id becomes an empty string, so configs built
        /// from the same row compare equal on later passes. WatchType is cast straight to
        /// WatcherChangeTypes.
        /// </summary>
        private static FileWatcherConfiguration BuildFileWatchConfiguration(DomainFileEvent fileEvent)
            => new FileWatcherConfiguration(fileEvent.Id, fileEvent.Path, fileEvent.Filter, (System.IO.WatcherChangeTypes)fileEvent.WatchType)
            {
                JobId = fileEvent.InstanceId,
                TenantId = fileEvent.TenantId,
                LogonUser = fileEvent.LogonUser ?? string.Empty,
                Password = fileEvent.Password ?? string.Empty,
                FileSystemId = fileEvent.FileSystemId ?? string.Empty
            };

        /// <summary>
        /// A path counts as valid only when the directory exists on the watcher's own file system.
        /// </summary>
        private bool IsPathValid(IFileSystem fileSystem, string path) => fileSystem.Directory.Exists(path);

        private void WriteLogEntry(InvalidFileWatchPathException ex)
        {
            WriteLogEntry(ex.JobId, ex.Source, ex.Message, -1);
        }

        /// <summary>
        /// The numeric result is stored as text in ResultCode, so -1 becomes "-1". The job id goes
        /// into ProcessId.
        /// </summary>
        private void WriteLogEntry(string jobId, string source, string message, int result)
        {
            var log = new Log.Model.ErrorEntry
            {
                LogType = Resources.LogEntryType.NonTransformSpecific,
                ProcessId = jobId,
                TransformId = string.Empty,
                Source = source,
                InstanceId = 0,
                ErrorReason = message,
                ResultCode = Convert.ToString(result)
            };
            _logPersister ??= new Log.QueueSend(_messageQueueFactory, SchedulerLogTenant.Provider, new Log.LogQueueNameProvider(), new Utils.Windows.Implementation.EventLogWriter(_configurationServices));
            _logPersister.WriteEntry(log);
        }

        /// <summary>
        /// Runs once; later calls return at once because _isDisposed is already set.
        /// </summary>
        public void Shutdown()
        {
            if (_isDisposed)
            {
                return;
            }

            // Set before the timers are touched, so any callback that finishes from now on skips
            // its re-arm in ChangeTimerTimeout.
            _isDisposed = true;

            _filewatchTableChangeTimer.Change(-1, -1);
            _listenerCheckConnectionTimer.Change(-1, -1);

            WaitHandle waitHandle = new AutoResetEvent(false);
            // Timer.Dispose(WaitHandle) signals the handle only after all queued callbacks for
            // that timer have completed.
            _filewatchTableChangeTimer.Dispose(waitHandle);

            WaitHandle otherWaitHandle = new AutoResetEvent(false);
            _listenerCheckConnectionTimer.Dispose(otherWaitHandle);

            // Waits until any running timer callback and table load have finished, so nothing can
            // re-create a watcher after the watchers are removed below.
            waitHandle.WaitOne();
            _tableLoadTask?.Wait();
            // The database proxy is disposed only after the table load that uses it has finished.
            _durableDbConnection.Dispose();
            otherWaitHandle.WaitOne();  
            // Watchers are removed last, and RemoveFileWatch disposes each one.
            foreach (FileWatchAggregate fileWatchAggregate in FileWatchers())
            {
                RemoveFileWatch(fileWatchAggregate);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path shuts down; the finalizer passes false and so does no work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shutdown();
            }
        }

        ~FileWatchLoader()
        {
            Dispose(false);
        }

        /// <summary>
        /// Per-watcher state: the config it was built from, the live FileWatcher (null while
        /// disabled), the enabled flag, and the last time its directory was found.
        /// </summary>
        private class FileWatchAggregate
        {
            public FileWatcherConfiguration FileWatcherConfig { get; set; }
            public FileWatcher FileWatcher { get; set; }
            public bool IsEnabled { get; set; }
            public DateTime LastSuccess { get; set; }
        }
    }
}

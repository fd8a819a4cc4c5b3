using System.Diagnostics;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using System.ComponentModel;

namespace Pelrobex.Scheduler.FileWatch
{
   using System;
   using System.IO;
   using System.Collections.Concurrent;
   using System.Threading;

   /// <summary>
   /// The file watcher monitors changes to file conditions in the defined path
   /// and triggers an action when these changes occur. In this scenario the 
   /// action is to run the Integraiton Manager if some defined condition is
   /// met, e.g. if a file is created at some given location.
   /// </summary>
   internal class FileWatcher : IDisposable
   {
      #region Private Read Only Fields
      /// <summary>
      /// In the formal case where we are simply logging event traces then the trace
      /// `file name will be fixed.
      /// </summary>
      private const string TRACE_FILE = "FileWatch.log";

      /// <summary>
      /// The name of the configuration setting that determines whether we should trace.
      /// </summary>
      private const string TRACE_CONFIG = "FILEWATCHTRC";

      /// <summary>
      /// Integraiton Manager Attribute, which tells us how long between any two file
      /// FileSystemWatcher events (actually we are looking at the Changed event) must be
      /// for the Integraiton Manager to be executed. We use this because there does not
      /// seem to be a way to turn off the FileSystemWatcher events temporarily. So sometimes
      /// you might get more than one event in a relatively short time between each other and
      /// because the file handle is in use you cannot (as the Integraiton Manager would attempt
      /// to do when you use the file to import integration data) open the file for exclusive
      /// read access. This is a way to debounce that situation.
      /// </summary>
      private const int FILESYS_MULTI_EVENTS_TIME_THRESHOLD = -1000;
      #endregion

      #region Private Read Only Fields
      /// <summary>
      /// Object used for synchronizing current time-related properties of the watcher.
      /// </summary>
      private readonly object _syncLock = new();

      /// <summary>
      /// The configuration values controlling operations of the wtacher.
      /// </summary>
      private readonly FileWatcherConfiguration _watcherConfig;

      /// <summary>
      /// The .NET Framework FileSystemWatcher object which provides a robust mechanism for
      /// watching changes to the file system.
      /// </summary>
      private readonly IFileSystemWatcher _watcher;

      /// <summary>
      /// The timer to use when we need asynchronous execution for the Integraiton Manager. It is
      /// a cache of the timers currently in use, we need to ensure that we keep the timers
      /// in memory so that we can kill them off when we are done with them.
      /// </summary>
      private readonly ConcurrentDictionary<int, Timer> _currentTimers = new();

      /// <summary>
      /// How we know the tenant that our operations occur within.
      /// </summary>
      private readonly ITenantProvider _tenantProvider;

      /// <summary>
      /// The queueing mechanism we use to decouple tracing and error logging operations.
      /// </summary>
      private readonly IMessageQueueFactory _messageQueueFactory;

      /// <summary>
      /// The services and configuration mechanisms we should use.
      /// </summary>
      private readonly ConfigurationServices _configurationServices;

      /// <summary>
      /// The delegate that spawns the integration manager process.
      /// </summary>
      private readonly Action<IJobScheduleEntity, ConfigurationServices> _processRunner;

      /// <summary>
      /// The window configuration that decides when the watcher may trigger a run.
      /// </summary>
      private readonly SchedulerActiveTimes _activeTimes;
      #endregion

      #region Private Non Readonly Fields
      /// <summary>
      /// This is how we log our watcher configuration details. QueueSend means that we will
      /// queue messages to a queue which will be (probably asynchronously) read by a daemon
      /// that will write the messages to the target destination, e.g. to a database. It is
      /// OK to use a single logger across threads it is just an abstraction of writing logs
      /// to some means defined by the entity. This means that we can inject a mechanism for
      /// the logging to occur, we do not need to define it ourselves.
      /// </summary>
      private ILogPersister _logPersister;

      /// <summary>
      /// Whether runtime trace information should be written to the trace file.
      /// </summary>
      private bool _writeTrace;

      /// <summary>
      /// The time on the event timestamp, this is how we determine how long it is between
      /// events raised. This is a fairly straightforward mechanism that depends on two
      /// or more events occurring at least 1 second apart.
      ///
      /// This field is always accessed while holding <see cref="_syncLock" />.
      /// </summary>
      private DateTime _lastEventTimeStamp = default;

      /// <summary>
      /// Whether a file event raised during a blackout window should be re-fired
      /// by the integration manager when <see cref="SchedulerActiveTimes"/> transitions
      /// back to active. Always accessed while holding <see cref="_syncLock"/>.
      /// </summary>
      private bool _pendingBlackoutTrigger = false;
      #endregion

      /// <summary>
      /// Primary constructor for the entity.
      /// </summary>
      /// <param name="fileWatchConfig">
      /// The configuration defines what the watcher should watch, when it should act and
      /// the action the watcher should trigger iif the relevant conditions are satisfied.
      /// </param>
      /// <param name="configurationServices">
      /// The services mechanism and configuration mechanisms we should use.
      /// </param>
      /// <param name="processRunner">
      /// The delegate that spawns the integration manager process.
      /// </param>
      /// <param name="activeTimes">
      /// Optional window configuration; when omitted the watcher uses an
      /// always-on instance and behaves as if no Blackout Window had been configured.
      /// </param>
      public FileWatcher(FileWatcherConfiguration fileWatchConfig,
                         ITenantProvider tenantProvider,
                         IMessageQueueFactory messageQueueFactory,
                         ConfigurationServices configurationServices,
                         IFileSystem fileSystem,
                         Action<IJobScheduleEntity, ConfigurationServices> processRunner,
                         SchedulerActiveTimes activeTimes = null)
      {
         this._tenantProvider = tenantProvider;
         this._messageQueueFactory = messageQueueFactory;
         _configurationServices = configurationServices;
         this._processRunner = processRunner;
         // Without a supplied window an always-on instance is used, so IsActive is expected to be
         // true and Activated not to fire.
         this._activeTimes = activeTimes ?? new SchedulerActiveTimes();

         try
         {
            // Trace settings are read first so the creation trace below and any error trace in the
            // catch are honoured.
            SetTrace();

            _watcherConfig = fileWatchConfig;

            WriteTrace("FileWatch - Creating Watch - " + this._watcherConfig.Path + " - " + Convert.ToInt32(this._watcherConfig.WatcherType) + " - " + this._watcherConfig.Filter);

            _watcher = fileSystem.FileSystemWatcher.New(this._watcherConfig.Path, this._watcherConfig.Filter);

            // Only name and last-write changes are reported, so attribute, size or security
            // changes alone raise no events.
            _watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;

            if ((_watcherConfig.WatcherType & WatcherChangeTypes.Changed) == WatcherChangeTypes.Changed)
            {
               _watcher.Changed += OnChanged;
            }

            if ((_watcherConfig.WatcherType & WatcherChangeTypes.Created) == WatcherChangeTypes.Created)
            {
               _watcher.Created += OnChanged;
            }

            if ((_watcherConfig.WatcherType & WatcherChangeTypes.Deleted) == WatcherChangeTypes.Deleted)
            {
               _watcher.Deleted += OnChanged;
            }

            if ((_watcherConfig.WatcherType & WatcherChangeTypes.Renamed) == WatcherChangeTypes.Renamed)
            {
               _watcher.Renamed += OnRenamed;
            }

            // The Error handler is attached before raising is enabled so an early buffer overflow
            // or lost folder is still reported.
            _watcher.Error += WatcherOnError;

            _watcher.EnableRaisingEvents = true;

            // Subscribing to Activated last means the handler is only attached once the watcher
            // has been built; Dispose detaches it so the window object does not keep this instance
            // alive.
            _activeTimes.Activated += ActiveTimesActivated;

            return;
         }
         catch (ArgumentException e)
         {
            WriteTrace("FileWatch - Creating Watch Error - " + e);

            // An invalid path or filter surfaces from the constructor as
            // InvalidFileWatchPathException carrying the configuration, so callers can report
            // which watcher failed.
            throw new InvalidFileWatchPathException(e, _watcherConfig);
         }
      }

      public FileWatcherConfiguration FileWatcherConfiguration => _watcherConfig;

      /// <summary>
      /// Defines the action we should take if the file is renamed.
      /// </summary>
      /// <param name="source"> The source of the event. </param>
      /// <param name="e"> The event parameters. </param>
      private void OnRenamed(object source, RenamedEventArgs e)
      {
         // Renames report the new full path.
         TriggerProcess(e.FullPath, e.ChangeType);
      }

      /// <summary>
      /// Defines the action we wish to occur if we detect some change in status
      /// to our watched location - normally this will be something that determines
      /// when we need to run the Integration Manager.
      /// </summary>
      /// <param name="source"> The source of the event. </param>
      /// <param name="e"> The event parameters. </param>
      private void OnChanged(object source, FileSystemEventArgs e)
      {
         TriggerProcess(e.FullPath, e.ChangeType);
      }

      /// <summary>
      /// De-duplicates FileSystemWatcher events (which can fire several times for a
      /// single rename, for instance) and either queues the Integration Manager run
      /// or, if the scheduler is currently blacked out, defers the trigger until the
      /// next active window opens.
      /// </summary>
      private void TriggerProcess(string path, WatcherChangeTypes changeType)
      {
         try
         {
            WriteTrace("FileWatch - Event Raised - " + _lastEventTimeStamp + " - " + path + " - " + changeType);

            lock (_syncLock)
            {
               // The blackout check happens under the lock so it cannot interleave with
               // ActiveTimesActivated clearing the pending flag; otherwise a deferred event could
               // be lost or released twice.
               if (!_activeTimes.IsActive(DateTime.Now))
               {
                  // Only a flag is kept, not the path or change type, so any number of events
                  // during a blackout collapse into a single run when the window reopens.
                  _pendingBlackoutTrigger = true;

                  WriteTrace("FileWatch - Event Deferred (Blackout) - " + _lastEventTimeStamp + " - " + path + " - " + changeType);

                  return;
               }

               ScheduleProcessRunLocked(path, changeType.ToString());
            }
         }
         catch (Exception e)
         {
            WriteTrace("FileWatch - OnChange Event Raised ERROR - " + e);

            // Rethrowing here propagates into the watcher's event thread, so a failure in
            // scheduling is surfaced rather than silently dropped.
            throw;
         }
      }

      /// <summary>
      /// Invoked by <see cref="SchedulerActiveTimes"/> when the scheduler window transitions
      /// back to active. Releases any event that was raised during the blackout period so
      /// the Integration Manager can still pick up file changes that arrived at the wrong
      /// moment.
      /// </summary>
      private void ActiveTimesActivated()
      {
         lock (_syncLock)
         {
            if (!_pendingBlackoutTrigger)
            {
               return;
            }

            _pendingBlackoutTrigger = false;

            WriteTrace("FileWatch - Releasing Deferred Event (Blackout Ended) - " + _watcherConfig.Path);

            // The watched folder stands in for the path because the triggering file was not
            // recorded; this still goes through the one second debounce, so a release right after
            // a live event may be discarded.
            ScheduleProcessRunLocked(_watcherConfig.Path, "BlackoutEnded");
         }
      }

      /// <summary>
      /// Schedules a Timer to fire the Scheduler Service after a small debouncing interval
      /// iif we are not still inside the time window in which duplicate file events can be
      /// raised. Must be invoked while <see cref="_syncLock"/> is held.
      /// </summary>
      private void ScheduleProcessRunLocked(string path, string changeDescription)
      {
         // The threshold is negative, so this compares the last accepted event against one second
         // ago: an event arriving within 1000 ms of the previous accepted one is dropped, and the
         // timestamp is not refreshed, so a steady stream still fires once per second at most.
         if (_lastEventTimeStamp >= DateTime.Now.AddMilliseconds(FILESYS_MULTI_EVENTS_TIME_THRESHOLD))
         {
            WriteTrace("FileWatch - Event Raised (Within Threshold) - " + _lastEventTimeStamp + " - " + path + " - " + changeDescription);
            return;
         }

         WriteTrace("FileWatch - Event Raised (Initialising Timer) - " + _lastEventTimeStamp + " - " + path + " - " + changeDescription);

         // Updating the timestamp before the timer is created means any event arriving while this
         // run is pending falls inside the window and is discarded.
         _lastEventTimeStamp = DateTime.Now;

         Timer timer;
         int key;

         // Keys are drawn from a small random range, so a clash with a live timer is possible; the
         // loop retries until TryAdd succeeds, and a timer whose add failed is never started and
         // is left for collection.
         do
         {
            key = RandomUtils.RandomInteger(0, 1000);
            // The timer is created stopped so it cannot fire and look up its key before it has
            // been registered in the dictionary.
            timer = new Timer(RunIntegrationManager, key, Timeout.Infinite, Timeout.Infinite);
         } while (!_currentTimers.TryAdd(key, timer));

         // Math.Abs turns the negative threshold into the start delay, so the run begins 1000 ms
         // after the accepted event, giving the writer time to release the file handle.
         timer.Change(Math.Abs(FILESYS_MULTI_EVENTS_TIME_THRESHOLD), Timeout.Infinite);

         WriteTrace("FileWatch - Event Raised (Raising Timer) - " + _lastEventTimeStamp + " - " + path + " - " + changeDescription);
      }

      /// <summary>
      /// Executes the Integration Manager run that is triggered as part of this file watcher.
      /// </summary>
      /// <param name="stateInfo">
      /// The time related information: timings of the execution.
      /// </param>
      private void RunIntegrationManager(object stateInfo) 
      {
         // The configuration itself is the job entity handed to the runner, so every event for
         // this watcher runs the same job whatever file raised it.
         IJobScheduleEntity processToRun = _watcherConfig;

         WriteTrace( "FileWatch - Running Event - " + processToRun.JobId);

         try
         {
            _processRunner.Invoke(processToRun, _configurationServices);
         }
         catch (Win32Exception e)
         {
            WriteError(String.Format(SchedRes.FILE_WATCH_IMAN_PROC_RUN_EXCEPTION, _watcherConfig.WatcherId, Environment.NewLine, e.Message), e.NativeErrorCode.ToString(), e.Source);

            WriteTrace("FileWatch - Running Event (Win32Exception) - " + processToRun.JobId + " - " + e);

            // A Win32Exception, typically the process failing to start, is logged and swallowed;
            // any other exception is also logged and not rethrown from the timer callback.
            return;
         }
         catch (Exception e)
         {
            WriteError(String.Format(SchedRes.FILE_WATCH_IMAN_PROC_RUN_EXCEPTION, _watcherConfig.WatcherId, Environment.NewLine, e.Message), e.ToString(), e.Source);

            WriteTrace("FileWatch - Running Event (EXCEPTION) - " + processToRun.JobId + " - " + e);

            return;
         }
         finally
         {
            // The finally block removes and disposes the timer on every path, so a failed run
            // never leaves an entry in the dictionary.
            int timerKey = (int)stateInfo;

            WriteTrace("FileWatch - Running Event (Cleaning Up Timer) - " + processToRun.JobId);

            Timer timer;
            // TryRemove can return false if the key is already gone, leaving timer null, hence the
            // null check.
            _currentTimers.TryRemove(timerKey, out timer);
            
            if (timer != null)
            {
               timer.Dispose();
               timer = null;
            }
         }
      }

      /// <summary>
      /// This defines what the system will do if we encounter an error on the file system
      /// watcher. This is thinly handled at the moment.
      /// </summary>
      /// <param name="sender"> The source of the event. </param>
      /// <param name="e"> The event parameters. </param>
      private void WatcherOnError(object sender, ErrorEventArgs e)
      {
         try
         {
            Exception ex = e.GetException();

            // The exception type name is recorded as the result code because watcher errors carry
            // no native code.
            WriteError(String.Format(SchedRes.FILE_WATCH_IMAN_SYSTEM_ERROR, _watcherConfig.WatcherId, Environment.NewLine, ex.Message), ex.GetType().Name, ex.Source);

            WriteTrace("FileWatch - SystemError - " + _watcherConfig.JobId + " - " + ex.GetType().Name + " - " + ex.Message);
         }
         catch
         {
            // Uncertain what we can do in the case of an error raising an Error during an error
            // event. Could log to a file system or somesuch.
         }
      }
      
      /// <summary>   
      /// Log any errors in the operation of the file watcher.
      /// </summary>
      /// <param name="errorReason">
      /// The text that describes the reason for the error being written.
      /// </param>
      /// <param name="resultCode">
      /// The COM result code or system error code at the time of the error occurring.
      /// </param>
      /// <param name="source">
      /// The source of the error, i.e. the system / module where the error originated.
      /// </param>
      private void WriteError(string errorReason, string resultCode, string source)
      {
         var logEntry = new ErrorEntry
         {
            ErrorReason = errorReason,
            LogType = LogEntryType.Error,
            ResultCode = resultCode,
            ProcessId = _watcherConfig.JobId,
            Source = source
         };

         // The persister is built lazily on the first error, so watchers that never fail never
         // open a queue connection; this check is not locked and concurrent first errors may each
         // create one.
         if (_logPersister == null)
         {
            _logPersister = new QueueSend(_messageQueueFactory, _tenantProvider, new LogQueueNameProvider(),
               new EventLogWriter(_configurationServices));
         }

         _logPersister.WriteEntry(logEntry);
      }

      /// <summary>
      /// A global condition used for logging runtime journaling information to a file, useful
      /// when we wish to debug any issues that we encounter when running the Integration Manager,
      /// especially if it is being run as part of a service. The decision to collate trace is
      /// held in <see cref="_writeTrace" />, which is read from the configuration setting.
      /// </summary>
      /// <param name="message">
      /// The text to write to the specified trace file.
      /// </param>
      private void WriteTrace(string message)
      {
         // Output to the debugger happens whether or not file tracing is configured.
         if (Debugger.IsAttached)
            Trace.WriteLine($"{DateTime.Now.ToLongTimeString()} - {message}");

         if (_writeTrace)
            TraceUtility.WriteToTrace(TRACE_FILE, message, _configurationServices);
      }

      /// <summary>
      /// Do we need to be tracing runtime information to a target tracing file?
      /// </summary>
      private void SetTrace()
      {
         if (ConfigurationUtil.HasConfigSetting(TRACE_CONFIG))
         {
            // A value that does not parse as a boolean leaves tracing off, since TryParse sets
            // false on failure.
            bool.TryParse(ConfigurationUtil.ConfigurationSetting(TRACE_CONFIG), out _writeTrace);
         }

         return;
      }

      #region Service Related Code

      /// <summary>
      /// The destructor - defines what we wish to occur when our instance of the file watcher class is
      /// destroyed.
      /// </summary>
      ~FileWatcher()
      {
         Dispose(false);
      }

      /// <summary>
      /// Called, implicitly or explicitly, where we wish to perform the removal of this instance from
      /// memory.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         
         GC.SuppressFinalize(this);
      }
      
      /// <summary>
      /// The action we take when the (useful) instance of this class is Disposed.
      /// </summary>
      /// <param name="disposing">
      /// If true then our program is telling us that it wants us to release our managed resources,
      /// if false then the call comes from the finalizer and nothing is released.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         // The finalizer path releases nothing, because the watcher and window object may already
         // have been finalized; pending timers are not stopped here.
         if (disposing)
         {
            _activeTimes.Activated -= ActiveTimesActivated;
            _watcher?.Dispose();
         }
      }
      #endregion
   }
}

/*
 * Loads job schedules from the database and fires them on a timer, one tenant at a time.
 * RunScheduler builds configuration, logging, the database proxy and the timer, then adds a reload
 * job and a daily audit prune job. On each reload tick, the code reads each tenant's schedule
 * options and updates the active-time and pause state. It then re-registers schedules whose
 * LastEdit changed, tracked by id in _schedules, and deletes timer jobs that are no longer wanted.
 * When a job fires, RunScheduledJob either reloads, dumps a trace, or checks the tenant's active
 * times and launches the job engine through the process runner. The _dbConnected flag is flipped
 * by connection events and gates almost all database work.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.SchedulingOptions;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.RabbitMQ;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Implementation.Secrets;

namespace Pelrobex.Scheduler
{
    /// <summary>
    /// Holds the timer, the id-to-LastEdit map and the tenant state that the reload tick and job
    /// launches share. RunScheduler must run before any other member, because it creates the timer,
    /// database proxy and log persister the rest depend on.
    /// </summary>
    class TimedScheduler
    {
        private delegate void RunJob(IJobScheduleEntity jobState);

        /// <summary>
        /// RemoveDeletedSchedules skips the timer job whose id equals this value's string form, so
        /// the reload job survives every cleanup.
        /// </summary>
        private const int SCHEDULER_RELOAD_SCHED_ID = -999;
        /// <summary>
        /// RunScheduledJob recognises the reload tick by this job id, not by the schedule id.
        /// </summary>
        private const string SCHEDULER_RELOAD_SCHED_JOB_ID = "RELOAD_SCHEDULES_OAJUSNHS";
        private const int RELOAD_INTERVAL_SECONDS = 3;
        internal const int START_OFFSET_MS = 300; // to ensure the schedule activates after the scheduler reload job
        // Daily housekeeping job that prunes the audit tables to each tenant's configured retention.
        private const string AUDIT_PRUNE_JOB_ID = "AUDIT_PRUNE_WMQPZXVB";
        /// <summary>
        /// Five minutes past midnight, given to the timer as a daily ScheduledTime offset.
        /// </summary>
        private static readonly TimeSpan AUDIT_PRUNE_TIME_OF_DAY = new TimeSpan(0, 5, 0);
        private const string DELETE_PROCESSED_ONE_OFF_JOB = "delete from {0} where {1} = '{2}'";
        /// <summary>
        /// A schedule row with this job id makes RunScheduledJob append the timer's job table to
        /// the trace file and then delete that row.
        /// </summary>
        private const string DUMP_SCHED_JOBID = "DUMP_JOB_TBL";
        private const string DUMP_SCHED_TRACE_FILE = "SchedulerTrace.log";
        /// <summary>
        /// Only letters, digits, underscore, dot and square brackets match. DeleteAuditPruneBatch
        /// checks the table name against this because the name goes into the SQL text rather than
        /// being bound as a parameter.
        /// </summary>
        private static readonly Regex SafeTableName = new Regex(@"^[A-Za-z0-9_\.\[\]]+$");
        private DurableNHibernateDbProxy _durableDbConnection;
        private ISessionBuilder _builder;
        ScheduleTimer _scheduler = null;
        private readonly IMessageQueueFactory _messageQueueFactory;
        private ILogPersister _logPersister;
        private IConfigurationProvider _configurationProvider;
        private ConfigurationServices _configurationServices;
        private ITenantProvider _tenantProvider;
        private readonly SchedulerTenantActiveTimes _activeTimes;  // per-tenant standard/blackout modes, read at launch time
        private readonly SchedulerTenantPause _tenantPause; // per-tenant pause flags read on the reload tick
        private Action<IJobScheduleEntity, ConfigurationServices> _processRunner; // launches the job engine; injectable for tests
        private SchedulerAuditPrune _auditPrune; // prunes the tenant-scoped audit tables on a schedule
        /// <summary>
        /// Starts true so the first reload tick queries the database. DbConnectionChange flips it,
        /// and LoadSchedules, RunScheduledJob and RunAuditPruneJob read it to return early.
        /// </summary>
        private bool _dbConnected = true;

        /// <summary>
        /// Maps a schedule id to the LastEdit it was last registered with. InitialiseSchedule
        /// re-registers a schedule only when its id is missing here or its LastEdit differs.
        /// </summary>
        ThreadSafeDictionary<string, DateTime> _schedules = new ThreadSafeDictionary<string, DateTime>();
        /// <summary>
        /// Timer job ids that do not come from the schedule table, namely add-in jobs and the audit
        /// prune job. RemoveDeletedSchedules leaves these in the timer.
        /// </summary>
        private readonly List<string> _addInSchedules = new List<string>();


        /// <summary>
        /// Only the message queue factory is required. Missing active-times and pause objects get
        /// fresh defaults. A missing process runner is filled in later by RunScheduler, because the
        /// default runner needs the configuration provider created there.
        /// </summary>
        public TimedScheduler(
            SchedulerTenantActiveTimes activeTimes
            , IMessageQueueFactory messageQueueFactory
            , Action<IJobScheduleEntity, ConfigurationServices> processRunner = null
            , SchedulerTenantPause tenantPause = null
        )
        {
            _messageQueueFactory = messageQueueFactory ?? throw new ArgumentNullException(nameof(messageQueueFactory));
            _activeTimes = activeTimes ?? new SchedulerTenantActiveTimes();
            _tenantPause = tenantPause ?? new SchedulerTenantPause();
            _processRunner = processRunner; // null => default in RunScheduler (after _configurationServices exists)
        }

        /// <summary>
        /// Order matters here: configuration services must exist before the log persister and the
        /// default runner, and the timer must exist before LoadRescheduleJob and LoadAuditPruneJob
        /// add jobs to it.
        /// </summary>
        public async void RunScheduler()
        {
       
            _configurationProvider = new WindowsConfigurationProvider();
            _configurationServices = new ConfigurationServices(new FileSystem(), _configurationProvider);
            _logPersister = new QueueSend(_messageQueueFactory,SchedulerLogTenant.Provider, new LogQueueNameProvider(), new EventLogWriter(_configurationServices));

            if (_processRunner == null)
            {
                // The logon reader is built once and captured by the lambda, so every launch
                // reuses it.
                ScheduledLogonReader logonReader = ScheduledLogonReader.ForSchedules(SecretProtectorFactory.Create(_configurationProvider));
                _processRunner = (jobScheduleEntity, configurationServices) =>
                    IntManProcessRunner.RunIntegrationManager(jobScheduleEntity, configurationServices, logonReader, "IntManEng.exe");
            }

            _tenantProvider = SchedulerSystemTenant.Provider;
            _durableDbConnection = new DurableNHibernateDbProxy(_tenantProvider, _configurationProvider);
            // Subscribed right after creation so connection changes seen during later reload ticks
            // reach DbConnectionChange.
            _durableDbConnection.ConnectionChanged += DbConnectionChange;
            // The service prunes the tenant-scoped audit tables itself, per tenant using that tenant's retention.
            _auditPrune = new SchedulerAuditPrune(
                DeleteAuditPruneBatch,
                ReportAuditPruned,
                ReportAuditPruneError);
            _scheduler = new ScheduleTimer(_configurationServices);
            // Error is attached before Start so the handler is in place once jobs begin firing.
            _scheduler.Error += _scheduler_Error;
            _scheduler.Start();
            // The reload job starts ten seconds after this call and then runs every three seconds;
            // it is what first loads the database schedules.
            LoadRescheduleJob();
            LoadAuditPruneJob();            
        }

        /// <summary>
        /// The Connected and Disconnected branches return early when the flag already matches, so
        /// repeated events write only one event-log entry per transition. CommandFailure is logged
        /// every time and leaves the flag unchanged.
        /// </summary>
        private void DbConnectionChange(object sender, DurableDbReconnectEventArgs e)
        {
            switch (e.EventType)
            {
                case DurableDbReconnectEventEnum.Connected:
                    if (_dbConnected) return;
                    _dbConnected = true;
                    // Logged as informational, unlike the loss and failure entries.
                    LogErrorToEventLog("-1", SchedRes.DB_CONNECT_RESTORE_MSG, GetType().Name, true);
                    break;
                case DurableDbReconnectEventEnum.Disconnected:
                    if (!_dbConnected) return;
                    _dbConnected = false;
                    string message = SchedRes.DB_CONNECT_LOST_EVT_MSG;
                    if (e.Exception != null)
                    {
                        message = $"{SchedRes.DB_CONNECT_LOST_EVT_MSG}\r\nException - {e.Exception.ToString()}";
                    }
                    LogErrorToEventLog("-1", message, GetType().Name, false);
                    break;
                case DurableDbReconnectEventEnum.CommandFailure:
                    var logMessage = string.Format(SchedRes.DB_COMMAND_FAILURE_EVT_MSG,
                        Environment.NewLine,e.Exception != null?e.Exception.ToString():"Unknown Exception");
                    LogErrorToEventLog("-1", logMessage, GetType().Name, false);                    
                    break;
            }
        }


        /// <summary> Begins the scheduler which triggers the reload job every 3 seconds. </summary>
        /// <remarks> If the cycle should be made configurable the time should be added to the scheduler record. </remarks>
        private void LoadRescheduleJob()
        {
            // Example: called at 12:00:00, the reload first fires at 12:00:10 and then every 3
            // seconds for five years. SecondInterval on the DTO is not read on this path; the
            // TimeSpan passed below drives the timer.
            JobScheduleDTO state = new JobScheduleDTO { Id = SCHEDULER_RELOAD_SCHED_ID, JobId = SCHEDULER_RELOAD_SCHED_JOB_ID, SecondInterval = RELOAD_INTERVAL_SECONDS, StartDate = DateTime.Now.AddSeconds(10), EndDate = DateTime.Now.AddYears(5) };
            LoadSchedule(state, new TimeSpan(0, 0, RELOAD_INTERVAL_SECONDS));
        }


        private void LoadCustomSchedules()
        {
        }
      

       

 
        /// <summary>
        /// Registers an add-in's action under a composed id and records it in _addInSchedules so
        /// the reload cleanup keeps it.
        /// </summary>
        private void LoadSchedulableAddin(AddinLoaderEventArgs<ISchedulable> e, SchedulableItem schedulableItem)
        {
            string jobName = GenerateUniqueAddinJobId(e, schedulableItem);
            _scheduler.AddAsyncJob(schedulableItem.Schedule, schedulableItem.Action, jobName);
            _addInSchedules.Add(jobName);

        }

        private string GenerateUniqueAddinJobId(AddinLoaderEventArgs<ISchedulable> e, SchedulableItem item)
        {
            // Example: assembly A, class B and action method Run give "A-B-Run".
            return $"{e.AssemblyName}-{e.ClassName}-{item.Action.Method.Name}";
        }

        /// <summary>
        /// Reads tenant options, then the joined schedules, registering the active ones and
        /// dropping the rest from the timer. Returns at once while the database is disconnected.
        /// </summary>
        private async Task LoadSchedules()
        {
            var currentScheduleIds = new List<string>();
            if (!_dbConnected) return;
            try
            {
                // Each tenant's standard schedule, blackout schedule and AllowRunNow flag is collected
                // fully before the loop below relies on it.
                var tenantOptions = new Dictionary<int, ScheduleOpts>();
                foreach (var option in await _durableDbConnection.RetrieveAll<ScheduleOpts>())
                {
                    // A later row for the same tenant overwrites an earlier one in the dictionary,
                    // and _activeTimes.Update is called for each row in turn.
                    tenantOptions[option.TenantId] = option;
                    _activeTimes.Update(option.TenantId, option.ActiveGrid, option.AllowRunNowInBlackout);
                }
                // The reload tick doubles as the pause poll.
                _tenantPause.Update(tenantOptions.ToDictionary(tenant => tenant.Key, tenant => tenant.Value.PauseSchedules));
                // With Ignore, NHibernate neither reads from nor writes to the second-level cache,
                // so schedule edits made elsewhere are seen on the next tick.
                _durableDbConnection.Session.CacheMode = CacheMode.Ignore;
                // The inner join matches on both job id and tenant id. A schedule with no
                // integration instance in the same tenant is not returned, so it is never
                // registered and is removed from the timer below.
                var scheduleResults = _durableDbConnection.Query<JobSchedule>().Join(_durableDbConnection.Query<IntegrationInstance>(),
                     schedule => new { jobId = schedule.JobId, tenantId = schedule.TenantId },
                     jobDetail => new { jobId = jobDetail.IntegrationId, tenantId = jobDetail.TenantId },
                     (schedule, jobDetail) => new { Schedule = schedule, IntegrationInstance = jobDetail });
                foreach (var item in scheduleResults)
                {
                    // A schedule is kept only if its tenant has an options row, that tenant is not
                    // paused, and its integration instance is not paused. Anything skipped is left
                    // out of currentScheduleIds, so RemoveDeletedSchedules deletes it from the
                    // timer.
                    if (tenantOptions.TryGetValue(item.Schedule.TenantId, out var tenant)
                        && !tenant.PauseSchedules && !item.IntegrationInstance.IsPaused)
                    {
                        currentScheduleIds.Add(item.Schedule.Id.ToString());
                        InitialiseSchedule(item.Schedule);
                    }
                }
                // Reached only when the whole loop finished; an exception earlier in the try skips
                // removal for this tick.
                RemoveDeletedSchedules(currentScheduleIds);
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }

            finally
            {
                if (_dbConnected) // cannot close when disconnector has already
                    _durableDbConnection.CloseSession();
            }
        }

        /// <summary>
        /// Example: schedule 42, registered with LastEdit 10:00, is left alone on each tick until
        /// its row shows a different LastEdit. Then its old timer job is deleted and a new one is
        /// built from the current row.
        /// </summary>
        private void InitialiseSchedule(JobSchedule jobSchedule)
        {
            string scheduleTimeStr = string.Empty;
            string scheduleId = jobSchedule.Id.ToString();
            try
            {
                if (!_schedules.ContainsKey(scheduleId) || jobSchedule.LastEdit != _schedules[scheduleId])
                {
                    // Deleting first ensures an edited schedule has only one timer job under its
                    // id after it is re-added.
                    RemoveScheduleFromScheduler(scheduleId);
                    RunSchedule(jobSchedule);
                    // The map is updated only after RunSchedule succeeds. If RunSchedule throws,
                    // the id has already been removed from the map, so the next tick treats it as
                    // new and tries again.
                    if (!_schedules.ContainsKey(scheduleId))
                    {
                        _schedules.Add(scheduleId, jobSchedule.LastEdit);
                    }
                    else
                    {
                        _schedules[scheduleId] = jobSchedule.LastEdit;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogEntry(scheduleTimeStr, GetType().Name, ex.Message, -1);
            }

        }

        /// <summary>
        /// Walks the timer's ids rather than _schedules, so every registered job is checked; the
        /// reload id and ids in _addInSchedules are exempt.
        /// </summary>
        private void RemoveDeletedSchedules(List<string> currentScheduleIds)
        {
            foreach (var scheduleId in _scheduler.ScheduleIds())
            {
                if (scheduleId != SCHEDULER_RELOAD_SCHED_ID.ToString() && !currentScheduleIds.Contains(scheduleId) && !_addInSchedules.Contains(scheduleId))
                {
                    RemoveScheduleFromScheduler(scheduleId);
                }
            }
        }

        /// <summary>
        /// Removes the id from both the timer and the LastEdit map, so a later tick treats it as
        /// new.
        /// </summary>
        private void RemoveScheduleFromScheduler(string scheduleId)
        {
            _scheduler.DeleteJob(scheduleId);
            _schedules.RemoveSafe(scheduleId);
        }

        /// <summary>
        /// Consumes one-off and trace-dump rows; an exception from the delete is caught here, so
        /// the calling job carries on.
        /// </summary>
        private async Task DeleteScheduleFromDb(IJobScheduleEntity jobScheduleEntity)
        {
            try
            {
                await _durableDbConnection.Delete(jobScheduleEntity as JobSchedule);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps the row's frequency to a timer item. Now becomes a single event. Weekly, Monthly
        /// and Yearly become calendar offsets taken from StartDate. Any other frequency becomes a
        /// repeating interval built from the four interval fields.
        /// </summary>
        private void RunSchedule(IJobScheduleEntity state)
        {
            switch (state.Frequency)
            {
                case JobScheduleFrequency.Now:
                    LoadSchedule(state);
                    break;
                case JobScheduleFrequency.Weekly:
                    // Example: a StartDate on Wednesday at 14:30:00 gives DayOfWeek 3, counting
                    // Sunday as zero, and so an offset of 3 days 14:30:00.
                    int dayNumber = (int)state.StartDate.DayOfWeek;
                    TimeSpan start = new TimeSpan(dayNumber,  state.StartDate.Hour,  state.StartDate.Minute,  state.StartDate.Second, 0);
                    IScheduledItem item = new ScheduledTime( EventTimeBase.Weekly, start);
                    AddJobToSchedule( state, item);
                    break;
                case JobScheduleFrequency.Monthly:
                    int dayOfMonth = state.StartDate.Day - 1; // first day is zero
                    // Example: a StartDate on the 15th at 08:00:00 gives an offset of 14 days
                    // 08:00:00.
                    start = new TimeSpan(dayOfMonth, state.StartDate.Hour, state.StartDate.Minute, state.StartDate.Second, 0);
                    item = new ScheduledTime(EventTimeBase.Monthly, start);
                    AddJobToSchedule(state, item);
                    break;
                case JobScheduleFrequency.Yearly:
                    int dayInYear = state.StartDate.DayOfYear - 1; // first day is zero
                    // Example: 1 February at 06:00:00 is day of year 32, giving an offset of 31
                    // days 06:00:00.
                    start = new TimeSpan(dayInYear, state.StartDate.Hour, state.StartDate.Minute, state.StartDate.Second, 0);
                    item = new ScheduledTime(EventTimeBase.Yearly, start);
                    AddJobToSchedule(state, item);
                    break;
                default:
                    // Example: intervals of 0 days, 1 hour, 30 minutes and 0 seconds repeat every
                    // 1 h 30 min from StartDate until EndDate.
                    TimeSpan scheduleInterval = new TimeSpan(state.DayInterval, state.HourInterval, state.MinuteInterval, state.SecondInterval);
                    LoadSchedule(state, scheduleInterval);
                    break;
            }
        }

        private void LoadSchedule(IJobScheduleEntity jobState)
        {
            // Example: a run-now row whose StartDate was yesterday fires 300 ms from now, while a
            // StartDate later today is kept as it is.
            DateTime startTime = DateTime.Now.AddMilliseconds(START_OFFSET_MS);
            IScheduledItem scheduleItem = new SingleEvent((jobState.StartDate < startTime ? startTime : jobState.StartDate));
            AddJobToSchedule(jobState, scheduleItem);
        }

        private void LoadSchedule(IJobScheduleEntity jobState, TimeSpan scheduleInterval)
        {
            IScheduledItem scheduleItem = new SimpleInterval(jobState.StartDate, scheduleInterval, jobState.EndDate);
            AddJobToSchedule(jobState, scheduleItem);
        }

        private void AddJobToSchedule(IJobScheduleEntity jobState, IScheduledItem jobSchedule)
        {
            // The schedule id serves as the timer job id, and the entity is handed back to
            // RunScheduledJob when the job fires.
            _scheduler.AddAsyncJob(jobSchedule, RunScheduledJob, jobState.Id.ToString(), jobState);
        }

        /// <summary>
        /// Only one level is unwrapped: when there is an InnerException it is logged in place of
        /// the outer error, and anything nested deeper shows up through its ToString. A job-table
        /// trace is appended after every error.
        /// </summary>
        private void _scheduler_Error(object sender, ExceptionEventArgs Args)
        {
            string logMessage = string.Empty;
            if (Args.Error != null)
            {
                var exception = Args.Error;
                if (exception.InnerException != null) exception = exception.InnerException;
                logMessage = string.Format(SchedRes.SCHEDULER_RUN_SCHEDULE_ERROR,Environment.NewLine,exception.ToString());
            }
            else
            {
                logMessage = string.Format(SchedRes.SCHEDULER_RUN_SCHEDULE_ERROR, Environment.NewLine, "Unknown Exception");
            }
            LogErrorToEventLog("-1", logMessage, GetType().Name, false);
            WriteJobTrace();
        }
        

        /// <summary>Runs the Schedule</summary>
        /// <param name="jobScheduleEntity">The schedule entry that determines which job to run</param>
        internal async Task RunScheduledJob(IJobScheduleEntity jobScheduleEntity)
        {

            // The reload tick is handled even while the database is down, so blackout transitions
            // keep being evaluated; every other job returns at once in that case.
            var dbReload = jobScheduleEntity.JobId == SCHEDULER_RELOAD_SCHED_JOB_ID;

            if (!dbReload && !_dbConnected) return; //db not connected
            try
            {
                if (dbReload)
                {
                    if (_dbConnected)
                    {
                        await LoadSchedules();
                    }
                    // tenant blackout transitions are evaluated on the reload tick, in server local time
                    _activeTimes.EvaluateTransitions(DateTime.Now);
                    return;
                }
                // A trace request is itself a schedule row, deleted after the trace is written so
                // it fires only once.
                if (jobScheduleEntity.JobId == DUMP_SCHED_JOBID)
                {
                    WriteJobTrace();
                    await DeleteScheduleFromDb(jobScheduleEntity);

                    return;
                }
                bool isRunNow = jobScheduleEntity.Frequency == JobScheduleFrequency.Now;
                // Deleting the row here also stops the next reload tick from re-registering it,
                // since LoadSchedules only registers rows still in the table.
                if (isRunNow)
                {
                    await DeleteScheduleFromDb(jobScheduleEntity);
                }

                // a launch blocked by the tenant's active times is a deliberate no-op
                // (a one-off run's row is still consumed), not a warning
                if (!_activeTimes.AllowsLaunch(jobScheduleEntity.TenantId, DateTime.Now, isRunNow))
                {
                    return;
                }

                // The launch is called synchronously inside this async job. Its exceptions are
                // caught below, with Win32Exception handled separately so its native error code
                // becomes the log entry's result code.
                _processRunner(jobScheduleEntity, _configurationServices);
            }
            catch (Win32Exception wex)
            {
                string userMessage = string.Format(SchedRes.SCHEDULER_IMAN_PROC_RUN_EXCEPTION, jobScheduleEntity.Description, Environment.NewLine, wex.Message);
                WriteLogEntry(new ErrorEntry()
                {
                    ErrorReason = userMessage,
                    LogType = LogEntryType.Error,
                    ResultCode = wex.NativeErrorCode.ToString(),
                    ProcessId = jobScheduleEntity.JobId,
                    Source = wex.Source
                });
            }
            catch (Exception ex)
            {
                string userMessage = string.Format(SchedRes.SCHEDULER_IMAN_PROC_RUN_EXCEPTION, jobScheduleEntity.Description, Environment.NewLine, ex.Message);
                WriteLogEntry(jobScheduleEntity.JobId, ex.Source, userMessage, -1);
            }

        }

        /// <summary>
        /// Registers the prune job once at startup. It does not come from the schedule table, so
        /// LoadSchedules never re-creates it.
        /// </summary>
        private void LoadAuditPruneJob()
        {
            // _addInSchedules shields the job from the reload job's RemoveDeletedSchedules cleanup.
            _scheduler.AddAsyncJob(new ScheduledTime(EventTimeBase.Daily, AUDIT_PRUNE_TIME_OF_DAY),
                RunAuditPruneJob, AUDIT_PRUNE_JOB_ID);
            _addInSchedules.Add(AUDIT_PRUNE_JOB_ID);
        }

        /// <summary>
        /// Reads each tenant's AuditRetainedDays fresh on every run and hands them, with the
        /// current time, to SchedulerAuditPrune. That object was built with DeleteAuditPruneBatch,
        /// ReportAuditPruned and ReportAuditPruneError as its callbacks.
        /// </summary>
        private async Task RunAuditPruneJob()
        {
            if (!_dbConnected) return; // nothing to read retention from, or to delete with
            try
            {
                // Each tenant's audit rows are pruned against that tenant's own configured retention.
                var retainedDaysByTenant = new Dictionary<int, int>();
                foreach (var option in await _durableDbConnection.RetrieveAll<ScheduleOpts>())
                {
                    // A later row for the same tenant overwrites an earlier one, and a tenant with
                    // no options row gets no entry.
                    retainedDaysByTenant[option.TenantId] = option.AuditRetainedDays;
                }
                // Exceptions from reading options or from Run are logged below as one overall
                // failure.
                _auditPrune.Run(retainedDaysByTenant, DateTime.Now);
            }
            catch (Exception ex)
            {
                LogErrorToEventLog("-1",
                    string.Format(SchedRes.SCHEDULER_AUDIT_PRUNE_FAILED, Environment.NewLine, ex.ToString()),
                    nameof(SchedulerAuditPrune), false);
            }
        }

        /// <summary>Removes up to <paramref name="batchSize"/> rows of one tenant's audit table
        /// older than <paramref name="cutoff"/>; returns the number of rows removed.</summary>
        private int DeleteAuditPruneBatch(string table, int tenantId, DateTime cutoff, int batchSize)
        {
            // The name is spliced into the SQL text, so it is checked against SafeTableName first;
            // tenant id, cutoff and batch size are bound as parameters.
            if (string.IsNullOrEmpty(table) || !SafeTableName.IsMatch(table))
                throw new ArgumentException("Invalid table name.", nameof(table));
            try
            {
                // Each batch gets its own transaction. If the delete throws, disposing the
                // uncommitted transaction rolls it back, and the session is closed in finally
                // either way.
                var session = _durableDbConnection.Session;
                using (var transaction = session.BeginTransaction())
                {
                    var query = session.CreateSQLQuery($"DELETE TOP (:batchSize) FROM {table} " +
                                                       "WHERE TENANTID = :tenantId AND [TIMESTAMP] < :cutoff");
                    query.SetParameter("batchSize", batchSize);
                    query.SetParameter("tenantId", tenantId);
                    query.SetParameter("cutoff", cutoff);
                    // Example: with batchSize 1000 and 2500 old rows for the tenant, successive
                    // calls return 1000, 1000, 500 and then 0.
                    int removed = query.ExecuteUpdate();
                    transaction.Commit();
                    return removed;
                }
            }
            finally
            {
                _durableDbConnection.CloseSession();
            }
        }

        private void ReportAuditPruned(int tenantId, int auditRows, int eventRows, DateTime cutoff)
        {
            // No audit row for the prune itself - it would re-create what it just deleted.
            var message = string.Format(SchedRes.SCHEDULER_AUDIT_PRUNE_REMOVED,
                auditRows, eventRows, cutoff.ToString("yyyy-MM-dd"), tenantId);
            // Written to the event log as informational, not to the log queue.
            LogErrorToEventLog("-1", message, nameof(SchedulerAuditPrune), true);
        }

        private void ReportAuditPruneError(int tenantId, Exception ex)
        {
            var message = string.Format(SchedRes.SCHEDULER_AUDIT_PRUNE_ERROR,
                tenantId, Environment.NewLine, ex.ToString());
            // Reported per tenant, so the entry carries the id of the tenant whose prune failed.
            LogErrorToEventLog("-1", message, nameof(SchedulerAuditPrune), false);
        }

        /// <summary>
        /// Handles LoadSchedules failures. It logs only the exception message, not the stack, with
        /// result code 999 and the exception's source.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            var logMessage = string.Format(SchedRes.SCHEDULER_SQL_EXCEPTION, Environment.NewLine, ex.Message);
            LogErrorToEventLog("999", logMessage, ex.Source, false);
        }

        private void LogErrorToEventLog(string resultCode, string message, string source , bool isInformational)
        {
            // A new writer is built for each entry.
            var ew = new EventLogWriter(_configurationServices);
            ew.WriteErrorToEventLog(new ErrorEntry(){LogType = LogEntryType.Error,ResultCode = resultCode,Source = source,ErrorReason = message}, isInformational);
        }

        /// <summary>
        /// Wraps the fields in an error entry and sends it through the queue persister rather than
        /// the event log; the result is stored as text, so -1 becomes "-1".
        /// </summary>
        private void WriteLogEntry(string jobId, string source, string message, int result)
        {
            WriteLogEntry(new ErrorEntry()
            {
                LogType = LogEntryType.Error,
                ProcessId = jobId,
                TransformId = string.Empty,
                Source = source,
                InstanceId = 0,
                ErrorReason = message,
                ResultCode = Convert.ToString(result)
            });

        }

        private void WriteLogEntry(ErrorEntry logEntry)
        {
            _logPersister.WriteEntry(logEntry);
        }

         /// <summary>
         /// Tries up to five times, waiting about 5 ms between attempts, to append the timer's job
         /// table to the trace file in the debug path. After the fifth failure the trace is
         /// dropped.
         /// </summary>
         private void WriteJobTrace()
        {
            string trace = _scheduler.GenerateJobTableTrace();
            bool fileWritten = false;
            int retryCount = 0;
            while (!fileWritten && retryCount < 5)
            {
                try
                {
                    retryCount++;
                    // Opened in append mode with UTF-8, so each trace follows the earlier ones
                    // behind a blank line and a millisecond timestamp.
                    using (var writer = new StreamWriter(Path.Combine(ConfigurationUtil.DebugPath(), DUMP_SCHED_TRACE_FILE), true, Encoding.UTF8))
                    {
                        writer.WriteLine(string.Empty);
                        writer.WriteLine("Trace Written - " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                        writer.Write(trace);
                        fileWritten = true;
                    }
                }
                catch (Exception ex)
                {
                    // The event is never set, so WaitOne just blocks for its 5 ms timeout before
                    // the next attempt.
                    using (var resetEvent = new ManualResetEvent(false))
                    {
                        resetEvent.WaitOne(5);
                        resetEvent.Close();
                    }
                }
            }

        }

       
    }
}

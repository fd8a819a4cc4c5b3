/*
 * Drains the log queue into the AUDITLOG table. Run checks that MSMQ is installed, then opens the
 * queue at once or polls the MSMQ service on a timer until it runs or six checks fail.
 * MessageQueueOpen then repeats OnReceive until the token given to Run is cancelled. Each pass
 * peeks one entry, inserts it through the durable connection and only then removes it by id, so an
 * entry stays queued until its insert succeeds. A failed insert blocks the loop until the
 * connection raises Connected. Service errors go to the Windows event log through a writer loaded
 * by reflection.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.MSMQ;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Log
{
    public class LogQueueReceive : IDisposable
    {
        #region Constants       

        /// <summary>
        /// Timeout for each Peek and for the ReceiveById after a successful insert; on an empty
        /// queue OnReceive returns after this wait, so the loop can recheck cancellation.
        /// </summary>
        const double WAIT_TIME_MS = 1000;

        /// <summary>
        /// Every value is bound as a parameter in CreateAuditLogSqlCommand, so entry text is never
        /// spliced into the SQL.
        /// </summary>
        const string INSERT_SQL_CMD = @"INSERT INTO [dbo].[AUDITLOG]([LOGTYPE],[PROCESSID],[INSTANCEID],[TIMESTAMP],[RESULTCODE],[RESULTREASON],[SOURCE],[TFORMID], [TENANTID]) VALUES(@LOGTYPE, @PROCESSID, @INSTANCEID, @TIMESTAMP, @RESULTCODE,@RESULTREASON, @SOURCE, @TFORMID, @TENANTID)";

        const string MSMQ_SVC_NAME = "MSMQ";
        /// <summary>
        /// Polling plan used while MSMQ is not running: one check every 15 s, giving up at the
        /// sixth failed check; the timeout message reports 6 × 15000 / 1000 = 90 seconds.
        /// </summary>
        const int SERVICE_STARTUP_WAIT_INTERVAL = 15000; //milliseconds
        const int SERVICE_STARTUP_WAIT_COUNT_MAX = 6; //6 intervals

        #endregion

        #region Private Members
        /// <summary>
        /// Set by MessageQueueOpen; Dispose closes it only if it was opened.
        /// </summary>
        IMessageQueue _msgQueue;
        Timer _serviceStartupTimer;
        /// <summary>
        /// Counts the failed service checks made by the timer callback.
        /// </summary>
        int _svcStartupCnt;

        readonly IMessageSystem _messageSystem;
        readonly ConfigurationServices _configurationServices;
        readonly IDurableDbConnection _durableDbConnection;
        readonly ILogQueueNameProvider _logQueueNameProvider;

        /// <summary>
        /// Stored by Run and read between receive passes; if TryWaitMessageQueueStartup is called
        /// without Run, this stays the default token and the loop never stops on its own.
        /// </summary>
        CancellationToken _cancellationToken;
        /// <summary>
        /// Starts unset; a Connected event sets it to release OnReceive after a failed insert, and
        /// OnReceive resets it so the next failure blocks again.
        /// </summary>
        ManualResetEventSlim _dbReconnectEvent = new ManualResetEventSlim(false);
        #endregion

        public LogQueueReceive(IMessageSystem messageSystem, ConfigurationServices configurationServices,
            IDurableDbConnection durableDbConnection, ILogQueueNameProvider logQueueNameProvider)
        {
            _messageSystem = messageSystem;
            _configurationServices = configurationServices;
            _durableDbConnection = durableDbConnection;
            _logQueueNameProvider = logQueueNameProvider;
            // Subscribed in the constructor, so a reconnect notice can arrive before the first
            // insert fails.
            _durableDbConnection.DbReconnectEvent += _dbConnection_DbReconnectEvent;
        }

        #region Startup
        public async Task Run(CancellationToken ct)
        {
            try
            {
                _cancellationToken = ct;

                // Fails at once when MSMQ is absent; the catch below logs the reason with code -1
                // and rethrows.
                if (!MSMQUtils.MSMQInstalled())
                    throw new Exception(LogRsrc.MSMQ_NOT_INSTALLED);

                // When MSMQ is already running, this await lasts as long as the receive loop; in
                // the timer case Run returns at once and the loop runs on the timer's callback
                // thread.
                await TryWaitMessageQueueStartup();
            }
            catch (Exception ex)
            {
                LogErrorToEventLog("-1", string.Format(LogRsrc.MSG_RECV_UNRECOVERABLE_ERR, Environment.NewLine, ex.Message), false);
                throw;
            }
        }

        public async Task TryWaitMessageQueueStartup()
        {
            if (MSMQUtils.IsStandIn || WindowsService.IsRunning(MSMQ_SVC_NAME))
            {
                await MessageQueueOpen(true, string.Empty);
            }
            else
            {                
                // A due time of 0 makes the first check immediate. The state delegate drops the
                // Task returned by MessageQueueOpen, so failures after startup show up in the
                // event log entry MessageQueueOpen writes rather than through Run.
                _serviceStartupTimer = new Timer(
                        _serviceStartupTimer_Elapsed,
                        new MessageQueueStartUp((success, exceptionMessage) => MessageQueueOpen(success, exceptionMessage)),
                        0,
                        SERVICE_STARTUP_WAIT_INTERVAL
                        );
            }
        }

        private void _dbConnection_DbReconnectEvent(object sender, DurableDbReconnectEventArgs e)
        {
            // Only Connected releases a loop blocked after a failed insert. Disconnected is only
            // logged.
            if (e.EventType == DurableDbReconnectEventEnum.Connected)
            {
                LogErrorToEventLog("-1", LogRsrc.DB_CONNECT_RESTORE_MSG, true);
                _dbReconnectEvent.Set();
            }
            else if (e.EventType == DurableDbReconnectEventEnum.Disconnected)
            {
                LogErrorToEventLog("-1", LogRsrc.DB_CONNECT_LOST_EVT_MSG, false);
            }
        }

        private void _serviceStartupTimer_Elapsed(object state)
        {
            // On success, control passes to MessageQueueOpen through the state delegate before the
            // timer is disposed.
            if (MSMQUtils.IsStandIn || WindowsService.IsRunning(MSMQ_SVC_NAME))
            {
                ((MessageQueueStartUp)state)(true, string.Empty);
                _serviceStartupTimer.Dispose();
            }
            else
            {
                _svcStartupCnt += 1;
                if (_svcStartupCnt >= SERVICE_STARTUP_WAIT_COUNT_MAX)
                {
                    // At the sixth failed check the timer is stopped first. MessageQueueOpen is
                    // then called with false, so it throws and logs the timeout message.
                    _serviceStartupTimer.Dispose();
                    // Example: 6 × 15000 = 90000 ms, divided by 1000, gives 90 seconds.
                    int timeoutSeconds = (SERVICE_STARTUP_WAIT_COUNT_MAX * SERVICE_STARTUP_WAIT_INTERVAL) / 1000;
                    string msg = string.Format(LogRsrc.MSMQ_STARTUP_TIMEOUT, timeoutSeconds.ToString());
                    ((MessageQueueStartUp)state)(false, msg);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// One receive step: peek without removing, insert, then remove by id. A null peek means
        /// the wait ended with no message. Removal comes after the insert, so a failure between the
        /// two leaves the entry queued, and the next pass inserts it again.
        /// </summary>
        async Task OnReceive()
        {
            try
            {
                IMessage<Model.ErrorEntry> msgPeek = await _msgQueue.Peek<Model.ErrorEntry>(WAIT_TIME_MS);
                if (msgPeek == null)
                    return;
                var logErrorEntry = msgPeek.Body;
                if (WriteErrorToDatabase(logErrorEntry))
                {
                    // Errors while removing the message are ignored, because the entry has already
                    // been written.
                    try
                    {
                        //resiliant to message duplication
                        _msgQueue.ReceiveById<Model.ErrorEntry>(msgPeek.Id, TimeSpan.FromMilliseconds(WAIT_TIME_MS));
                    }
                    catch
                    { }

                }
                else
                {
                    //wait on db to come back and send notification
                    _dbReconnectEvent.Wait();
                    // Reset so a later failed insert blocks again. The next pass peeks the same
                    // entry and retries its insert.
                    _dbReconnectEvent.Reset();
                }
            }
            catch (Exception ex)
            {
                // Logs with the exception type name as the result code and rethrows. This also
                // ends the loop in MessageQueueOpen, which logs the same failure a second time.
                LogErrorToEventLog(ex.GetType().Name, ex.Message, false);
                throw;
            }

        }

        /// <summary>
        /// Returns the durable connection's result for the insert; false sends OnReceive into its
        /// wait for reconnection. The command is disposed after it executes.
        /// </summary>
        bool WriteErrorToDatabase(Model.ErrorEntry errEntry)
        {
            using (var auditLogSqlCommand = CreateAuditLogSqlCommand(errEntry))
                return _durableDbConnection.ExecuteNonQuery(auditLogSqlCommand);
        }


        //error handling in event function only
        async Task MessageQueueOpen(bool success, string exceptionMessage)
        {
            try
            {
                // A failure reported by the startup timer becomes an exception, so it follows the
                // same logging path as other errors.
                if (!success)
                    throw new Exception(exceptionMessage);
                _msgQueue = _messageSystem.MessageQueueFactory
                    .Create(_logQueueNameProvider.LogQueueName);
                // Cancellation is seen only between passes, after the current OnReceive returns.
                while (!_cancellationToken.IsCancellationRequested)
                {
                    await OnReceive();
                }
            }
            catch (Exception ex)
            {
                LogErrorToEventLog(ex.GetType().Name, ex.Message, false);
                throw;
            }
        }

        /// <summary>
        /// Builds the insert with typed parameters and no connection attached. Null strings are
        /// sent as empty strings. The numeric and date fields are passed as the entry holds them.
        /// </summary>
        SqlCommand CreateAuditLogSqlCommand(Model.ErrorEntry errEntry)
        {
            var cmd = new SqlCommand(INSERT_SQL_CMD);
            cmd.Parameters.Add("@LOGTYPE", SqlDbType.TinyInt);
            cmd.Parameters.Add("@PROCESSID", SqlDbType.NVarChar);
            cmd.Parameters.Add("@INSTANCEID", SqlDbType.BigInt);
            cmd.Parameters.Add("@TIMESTAMP", SqlDbType.DateTime);
            cmd.Parameters.Add("@RESULTCODE", SqlDbType.NVarChar);
            cmd.Parameters.Add("@RESULTREASON", SqlDbType.NVarChar);
            cmd.Parameters.Add("@SOURCE", SqlDbType.NVarChar);
            cmd.Parameters.Add("@TFORMID", SqlDbType.NVarChar);
            cmd.Parameters.Add("@TENANTID", SqlDbType.Int);

            // Stores the enum's underlying number.
            cmd.Parameters["@LOGTYPE"].Value = Convert.ToInt32(errEntry.LogType);
            cmd.Parameters["@PROCESSID"].Value = errEntry.ProcessId ?? string.Empty;
            cmd.Parameters["@INSTANCEID"].Value = errEntry.InstanceId;
            cmd.Parameters["@TIMESTAMP"].Value = errEntry.ProcessDate;
            cmd.Parameters["@RESULTCODE"].Value = errEntry.ResultCode ?? string.Empty;
            cmd.Parameters["@RESULTREASON"].Value = errEntry.ErrorReason ?? string.Empty;
            cmd.Parameters["@SOURCE"].Value = errEntry.Source ?? string.Empty;
            cmd.Parameters["@TFORMID"].Value = errEntry.TransformId ?? string.Empty;
            // For entries sent by QueueSend, this is the tenant id that QueueSend stamped before
            // sending.
            cmd.Parameters["@TENANTID"].Value = errEntry.TenantId;

            return cmd;
        }

        //log system errors events to Windows Event Log
        void LogErrorToEventLog(string resultCode, string message, bool isInformational)
        {
            // Every entry here is built with LogType Error; isInformational is passed to the
            // writer separately.
            var logEntry = new Model.ErrorEntry()
            {
                LogType = LogEntryType.Error,
                ResultCode = resultCode,
                Source = GetType().Name,
                ErrorReason = message
            };

            // The writer is found by assembly and type name on every call, built with the
            // configuration services and invoked by reflection. A missing assembly, type or member
            // makes this method throw, and an exception inside the writer arrives wrapped in
            // TargetInvocationException.
            var loaderProvider = new ObjectLoaderProvider(_configurationServices);
            var assy = loaderProvider.LoadAssemblyDefaultContext("Pelrobex.Utils.Windows.Implementation");

            Type tEventLogWriter = assy.GetType("Pelrobex.Utils.Windows.Implementation.EventLogWriter");

            Type[] constructorTypes = new Type[] { typeof(ConfigurationServices) };
            Type[] methodTypes = new Type[] { typeof(Model.ErrorEntry), typeof(bool) };
            ConstructorInfo constructorInfo = tEventLogWriter.GetConstructor(constructorTypes);
            MethodInfo methodInfoWrite = tEventLogWriter.GetMethod(
                        "WriteErrorToEventLog",
                        BindingFlags.Instance | BindingFlags.Public,
                        null,
                        methodTypes,
                        null);

            var evtLogWriter = constructorInfo.Invoke(new object[] { _configurationServices });
            methodInfoWrite.Invoke(evtLogWriter, new object[] { logEntry, isInformational });
        }

        #endregion

        /// <summary>
        /// The finalizer passes false, so the queue is closed only through Dispose().
        /// </summary>
        ~LogQueueReceive()
        {
            Dispose(false);
        }

        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup
            if (disposing)
            {
                if (_msgQueue != null)
                    _msgQueue.Close();
            }
        }
        #endregion

        /// <summary>
        /// Creates the message queue of the path unless it exists (the installer's step).
        /// </summary>
        public static void CreateQueue(string path)
        {
            if (!MSMQ.Messaging.MessageQueue.Exists(path))
            {
                // The second argument, false, creates a non-transactional queue.
                MSMQ.Messaging.MessageQueue.Create(path, false);
            }
        }

        /// <summary>
        /// Deletes the message queue of the path, with the messages it holds, where it exists.
        /// </summary>
        public static void DeleteQueue(string path)
        {
            if (MSMQ.Messaging.MessageQueue.Exists(path))
            {
                MSMQ.Messaging.MessageQueue.Delete(path);
            }
        }
    }

}

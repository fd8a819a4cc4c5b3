/*
 * Builds a FileWatcher for each row of the file-events table and keeps two lists: active watchers,
 * and configs whose directory could not be watched. After loading, the link checker registers
 * CheckPaths on a one-minute schedule. CheckPaths moves watchers whose directory has gone into the
 * invalid list and rebuilds watchers for configs whose directory exists again. It logs each move
 * to the log queue. Disposal releases the scheduler and then every active watcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Permissions;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Scheduler
{
    public class FileWatcherLoader : IDisposable
    {
        private ScheduleTimer _Scheduler;
        private List<FileWatcher> _alsFileWatchers;
        private List<FileWatcherConfig> _alsInvalidPathWatchers;

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void LoadWatchers()
        {
            try
            {
                // Both lists are recreated on each call; CheckPaths and Dispose read them, so they
                // stay null until this method has run.
                _alsFileWatchers = new List<FileWatcher>();
                _alsInvalidPathWatchers = new List<FileWatcherConfig>();

                PelrobexDataUtils oDataUtils = new PelrobexDataUtils();

                using (
                    DataTable oDataTable = oDataUtils.RetrieveTable(GlobalResources.FILEEVENTS_TABLE))
                {
                    // An InvalidFileWatchPathException is handled per row, but any other exception
                    // from a row ends the loop, and the later rows are not loaded.
                    foreach (DataRow oRow in oDataTable.Rows)
                    {
                        InitialiseFileWatch(oRow);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                EventLogWriter.WriteErrorToEventLog(new ErrorEntry()
                {
                    ErrorReason = string.Format(SchedRes.FILE_WATCH_SQL_ERROR, Environment.NewLine, sqlEx.Message),
                    LogType = LogEntryType.ERROR,
                    ResultCode = sqlEx.Number.ToString(),
                    Source = sqlEx.Source
                }, false);

                // Logged to the event log, then rethrown so the caller sees the load failure.
                throw;
            }
        }

        public void InitialiseLinkChecker()
        {
            try
            {
                _Scheduler = new ScheduleTimer();

                IScheduledItem oSchedule;
                // One minute between path checks; the schedule starts now and its end is set two
                // years ahead.
                TimeSpan oInterval = new TimeSpan(0, 1, 0);
                oSchedule = new SimpleInterval(DateTime.Now, oInterval, DateTime.Now.AddYears(2));

                CheckFileWatchPaths checkPathsDelegate = CheckPaths;

                // CheckPaths reads _alsFileWatchers and _alsInvalidPathWatchers, so LoadWatchers
                // must have run before the scheduler starts.
                _Scheduler.AddAsyncJob(oSchedule, checkPathsDelegate, GlobalResources.FileWatcher_LinkCheck_Schedule);
                _Scheduler.Start();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void CheckPaths()
        {
            try
            {
                //check if any watchers have become invalid...
                for (int i = 0; i < _alsFileWatchers.Count; i++)
                {
                    FileWatcherConfig oWatcherConfig = _alsFileWatchers[i].Config;

                    if (!(IsPathValid(oWatcherConfig.Path)))
                    {
                        // The index is stepped back so the item that shifted into slot i is
                        // checked next. With [A, B, C] and B's path gone, B is removed at i = 1
                        // and i becomes 0; the loop then increments i to 1 and checks C.
                        _alsFileWatchers.RemoveAt(i);
                        i--;
                        _alsInvalidPathWatchers.Add(oWatcherConfig);

                        // Result code 1 marks a link that has gone invalid, and -1 one that is
                        // valid again. The source is the application identity's full name, or the
                        // domain's friendly name when there is no identity.
                        WriteLogEntry(oWatcherConfig.JobId,
                                      AppDomain.CurrentDomain.ApplicationIdentity != null
                                          ? AppDomain.CurrentDomain.ApplicationIdentity.FullName
                                          : AppDomain.CurrentDomain.FriendlyName,
                                      String.Format(GlobalResources.FileWatcher_Msg_LinkInvalid,
                                                    oWatcherConfig.Path, oWatcherConfig.WatcherId), 1);
                    }
                }

                //check if any watchers are now valid...
                for (int i = 0; i < _alsInvalidPathWatchers.Count; i++)
                {
                    FileWatcherConfig oWatcherConfig = _alsInvalidPathWatchers[i];

                    if (IsPathValid(oWatcherConfig.Path))
                    {
                        _alsInvalidPathWatchers.RemoveAt(i);
                        i--;

                        // A fresh watcher is built from the stored config, and its constructor
                        // sets up the directory watch again.
                        FileWatcher oWatcher = new FileWatcher(oWatcherConfig);
                        _alsFileWatchers.Add(oWatcher);

                        WriteLogEntry(oWatcherConfig.JobId,
                                      AppDomain.CurrentDomain.ApplicationIdentity != null
                                          ? AppDomain.CurrentDomain.ApplicationIdentity.FullName
                                          : AppDomain.CurrentDomain.FriendlyName,
                                      String.Format(GlobalResources.FileWatcher_Msg_LinkValid,
                                                    oWatcherConfig.Path, oWatcherConfig.WatcherId), -1);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private delegate void CheckFileWatchPaths();

        private void InitialiseFileWatch(DataRow fileWatchRecord)
        {
            FileWatcherConfig oWatcherConfig = null;

            try
            {
                // The byte column is cast straight to the WatcherChangeTypes flags; for example, 5
                // means Created and Changed.
                WatcherChangeTypes watcherType = (WatcherChangeTypes)fileWatchRecord.Field<byte>(GlobalResources.FILEEVENTS_TABLE_WATCH_TYPES);

                // Id, path, filter and job id are trimmed directly, so those columns must not be
                // null.
                oWatcherConfig = new FileWatcherConfig(fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_ID).Trim(),
                                                       fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_PATH).Trim(),
                                                       fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_FILTER).Trim(),
                                                       watcherType)
                {
                    JobId = fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_JOB_ID).Trim()
                };

                // A null user or password (Field returns null for DBNull) becomes an empty string
                // before trimming.
                string logonUser = fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_LOGON_USER);
                if (string.IsNullOrEmpty(logonUser))
                    logonUser = string.Empty;
                oWatcherConfig.LogonUser = logonUser.Trim();

                string logonPassword = fileWatchRecord.Field<string>(GlobalResources.FILEEVENTS_TABLE_PASSWORD);
                if (string.IsNullOrEmpty(logonPassword))
                    logonPassword = string.Empty;
                oWatcherConfig.Password = logonPassword.Trim();

                // The constructor throws InvalidFileWatchPathException for a missing directory.
                // The config is already built by then, so the catch can store it.
                FileWatcher oFileWatcher = new FileWatcher(oWatcherConfig);

                _alsFileWatchers.Add(oFileWatcher);
            }
            catch (InvalidFileWatchPathException invEx)
            {
                WriteLogEntry(invEx);

                // A parked config gets a watcher later, once CheckPaths finds that its directory
                // exists.
                _alsInvalidPathWatchers.Add(oWatcherConfig);
            }
        }

        private bool IsPathValid(string path)
        {
            // Directory.Exists returns false for a missing or unreachable directory and for a null
            // or empty path.
            return Directory.Exists(path);
        }

        private void ShutdownService()
        {
            foreach (FileWatcher oFileWatcher in _alsFileWatchers)
            {
                oFileWatcher.Dispose();
            }
        }

        private void WriteLogEntry(InvalidFileWatchPathException ex)
        {
            // ex.Message is the formatted invalid-link text from the exception's Message override;
            // it is logged with result -1.
            WriteLogEntry(ex.JobId, ex.Source, ex.Message, -1);
        }

        /// <summary>
        /// Every entry is logged as ERROR whatever the result code, with an empty transform id and
        /// instance 0.
        /// </summary>
        private void WriteLogEntry(string jobId, string source, string message, int result)
        {
            ErrorEntry oErrorEntry = new ErrorEntry();

            oErrorEntry.LogType = LogEntryType.ERROR;
            oErrorEntry.ProcessId = jobId;
            oErrorEntry.TransformId = string.Empty;
            oErrorEntry.Source = source;
            oErrorEntry.InstanceId = 0;
            oErrorEntry.ErrorReason = message;
            oErrorEntry.ResultCode = Convert.ToString(result);

            QueueSend oLogWriter = new QueueSend();
            oLogWriter.WriteEntry(oErrorEntry);
        }

        #region IDisposable Implementation

        ~FileWatcherLoader()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The scheduler is disposed before the watchers. Parked configs own no watcher, so only
        /// the active list needs disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_Scheduler != null)
                {
                    _Scheduler.Dispose();
                }

                // Dispose any managed objects that need disposing.
                if (_alsFileWatchers != null)
                {
                    foreach (FileWatcher oFileWatcher in _alsFileWatchers)
                    {
                        oFileWatcher.Dispose();
                    }
                }
            }

            // No unmanaged resources to dispose.
        }

        #endregion

    }
}

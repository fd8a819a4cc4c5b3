/*
 * Holds one file watch: its id, directory, filter and event types, all fixed at construction. It
 * also carries the schedule and job fields of IJobScheduleEntity, which stay settable. The loader
 * fills in JobId and the logon details, and FileWatcher builds its FileSystemWatcher from the
 * watch fields. The whole object is then passed to the process runner as the job.
 */
using System;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Scheduler
{
    public class FileWatcherConfig : IJobScheduleEntity
    {
        private string _filter;
        private string _path;
        private string _watchId;
        private WatcherChangeTypes _watcherType;

        public FileWatcherConfig(string fileWatchId, string path, string filter, WatcherChangeTypes watcherType)
        {
            WatcherId = fileWatchId;
            Path = path;
            Filter = filter;
            WatcherType = watcherType;
        }

        /// <summary>
        /// These four are set only through the constructor, so a watcher built from the config
        /// keeps matching them.
        /// </summary>
        public string WatcherId { get; private set; }
        public string Path { get; private set; }
        public string Filter { get; private set; }
        public WatcherChangeTypes WatcherType { get; private set; }

        public int Id { get; set; }
        public JobScheduleFrequency Frequency { get; set; }
        public int SecondInterval { get; set; }
        public int MinuteInterval { get; set; }
        public int HourInterval { get; set; }
        public int DayInterval { get; set; }
        public int WeekInterval { get; set; }
        public int MonthInterval { get; set; }
        public int YearInterval { get; set; }
        public string JobId { get; set; }
        public string Description { get; set; }
        public string LogonUser { get; set; }
        public string Password { get; set; }
        public string UniqueClientId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastEdit { get; set; }
        public DateTime LastRunDate { get; set; }
    }
}

/*
 * Holds the settings for one file watch: the folder and filter to watch, which kinds of change to
 * react to, and the job fields of IJobScheduleEntity. Because of that interface, the same object
 * is passed to the process runner as the job to run when the watcher fires.
 */
using System;
using System.IO;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;

namespace Pelrobex.Scheduler.FileWatch
{
   public class FileWatcherConfiguration : IJobScheduleEntity
   {
      public FileWatcherConfiguration(string fileWatchId, string path, string filter, WatcherChangeTypes watcherType)
      {
         WatcherId = fileWatchId;
         // Path and filter are trimmed of surrounding whitespace before the watcher uses them; a
         // null path or filter throws here.
         Path = path.Trim();
         Filter = filter.Trim();
         // A flags value; each of Changed, Created, Deleted or Renamed that is set subscribes one
         // watcher event.
         WatcherType = watcherType;
         // Starts empty rather than null; only its public setter changes it later.
         FileSystemId = string.Empty;
      }

      public string WatcherId { get; private set; }

      public string Path { get; private set; }

      public string Filter { get; private set; }

      /// <summary>
      /// The way in which the file system watcher should regard a change
      /// to the monitored path.
      /// </summary>
      public WatcherChangeTypes WatcherType { get; private set; }

      public string FileSystemId { get; set; }

      public int Id { get; set; }

      public int TenantId { get; set; }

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

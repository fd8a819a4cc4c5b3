/*
 * Maps job schedules to a table. Each row holds a schedule type, interval values from years down
 * to seconds, start, end and last-run dates, the job it belongs to and optional logon credentials.
 * Column names are kept in instance fields that are filled at the top of the constructor, and the
 * mapping calls read them right after, so the assignments must stay ahead of those calls.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class JobScheduleMap : ClassMap<JobSchedule>
    {
        public JobScheduleMap()
        {
            // These fields are not constants, so they hold the names only once a JobScheduleMap
            // has been constructed, and other code needs an instance to read them. FIELD_VERSION
            // is the one const.
            FIELD_DAY = "DAY";
            FIELD_DESCRIPTION = "SCHEDDESC";
            FIELD_ENDDATE = "ENDDATE";
            FIELD_HOUR = "HOUR";
            FIELD_ID = "SCHEDID";
            FIELD_JOBID = "JOBID";
            FIELD_LASTEDIT = "LASTEDIT";
            FIELD_LAST_RUN_DATE = "LASTRUNDATE";
            FIELD_LOGON_USER = "LOGONUSER";
            FIELD_MINUTE = "MINUTE";
            FIELD_MONTH = "MONTH";
            FIELD_PASSWORD = "PASSWORD";
            FIELD_SCHED_TYPE = "SCHEDTYPE";
            FIELD_SECOND = "SECOND";
            FIELD_STARTDATE = "STARTDATE";
            FIELD_WEEK = "WEEK";
            FIELD_YEAR = "YEAR";
            TABLE_ID = "SCHEDULES";

            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();

            // Only the two credential columns are explicitly marked nullable; the other columns
            // here get no nullability setting.
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60);
            Map(x => x.Frequency).Column(FIELD_SCHED_TYPE);
            Map(x => x.YearInterval).Column(FIELD_YEAR);
            Map(x => x.MonthInterval).Column(FIELD_MONTH);
            Map(x => x.WeekInterval).Column(FIELD_WEEK);
            Map(x => x.DayInterval).Column(FIELD_DAY);
            Map(x => x.HourInterval).Column(FIELD_HOUR);
            Map(x => x.MinuteInterval).Column(FIELD_MINUTE);
            Map(x => x.SecondInterval).Column(FIELD_SECOND);
            Map(x => x.StartDate).Column(FIELD_STARTDATE);
            Map(x => x.EndDate).Column(FIELD_ENDDATE);
            Map(x => x.LastRunDate).Column(FIELD_LAST_RUN_DATE);
            Map(x => x.JobId).Column(FIELD_JOBID).Length(50);
            Map(x => x.LastEdit).Column(FIELD_LASTEDIT);
            Map(x => x.LogonUser).Column(FIELD_LOGON_USER).Length(60).Nullable();
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(128).Nullable();

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // Version-based optimistic locking with dynamic update: suppose one session saves a
            // new LastRunDate after another has read the row. The second session's update then
            // finds no matching version and fails instead of overwriting it.
            OptimisticLock.Version();

        }

        #region Fields
        public string FIELD_DAY;
        public string FIELD_DESCRIPTION;
        public string FIELD_ENDDATE;
        public string FIELD_HOUR;
        public string FIELD_ID;
        public string FIELD_JOBID;
        public string FIELD_LASTEDIT;
        public string FIELD_LAST_RUN_DATE;
        public string FIELD_LOGON_USER;
        public string FIELD_MINUTE;
        public string FIELD_MONTH;
        public string FIELD_PASSWORD;
        public string FIELD_SCHED_TYPE;
        public string FIELD_SECOND;
        public string FIELD_STARTDATE;
        public string FIELD_WEEK;
        public string FIELD_YEAR;
        public string TABLE_ID;
        public const string FIELD_VERSION = "VERSION";
        #endregion
    }
}

/*
 * Maps JobSchedule to the SCHEDULES table with an identity id, one column per interval unit,
 * dates, job id, logon details and tenant. Most column names are public instance fields assigned
 * in the constructor. They must be set before the Map calls, which read them. Version and tenant
 * are constants. A database timestamp column drives optimistic locking, and updates write only
 * changed columns.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Integration
{
    public class JobScheduleMap : ClassMap<JobSchedule>
    {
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
        public const string FIELD_TENANTID = "TENANTID";

        public JobScheduleMap()
        {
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

            Table(TABLE_ID);
            Id(x => x.Id, FIELD_ID)
                .Unique()
                .GeneratedBy.Identity();

            // TenantId is not declared in JobSchedule, so it comes from the base type. It is
            // required.
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();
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
            // Logon user and password are the only columns marked nullable, capped at 60 and 128
            // characters.
            Map(x => x.LogonUser).Column(FIELD_LOGON_USER).Length(60).Nullable();
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(128).Nullable();

            // The database generates the timestamp and NHibernate re-reads it after every insert
            // and update. A null Version marks an entity as unsaved, which matches the null it has
            // before its first save.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");

            // With DynamicUpdate, UPDATE statements list only changed columns.
            // OptimisticLock.Version checks the row's version, so a concurrent change makes the
            // update fail rather than overwrite.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}

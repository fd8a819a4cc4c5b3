/*
 * Persistable schedule for a job: a frequency, one interval field per time unit, start and end
 * dates, logon credentials, and bookkeeping times. Each unit has its own interval property, so
 * which intervals matter depends on Frequency and is decided by whatever runs the schedule. The
 * class implements IJobScheduleEntity, and both constructors run Initialise, which stamps the
 * current local time into the date fields.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class JobSchedule : CRUDDomainObject<JobSchedule>, IJobScheduleEntity
    {
        #region Constructors

        public JobSchedule()
        {
            Initialise();
        }

        public JobSchedule(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties      
       
        [Description("FK Job Id from Job")]
        public virtual int Id { get; set; }

        [Description("The job schedule frequency; 'Seconds', 'Minutes', 'Hours', 'Days', 'Weeks', 'Months', 'Years'")]
        public virtual JobScheduleFrequency  Frequency { get; set; }

        [Description("Interval in seconds; (assuming used)")]
        public virtual int SecondInterval { get; set; }

        [Description("Interval in minutes; (assuming used)")]
        public virtual int MinuteInterval { get; set; }

        [Description("Interval in hours; (assuming used)")]
        public virtual int HourInterval { get; set; }

        [Description("Interval in days; (assuming used)")]
        public virtual int DayInterval { get; set; }

        [Description("Interval in weeks; (assuming used)")]
        public virtual int WeekInterval { get; set; }

        [Description("Interval in months; (assuming used)")]
        public virtual int MonthInterval { get; set; }

        [Description("Interval in years; (assuming used)")]
        public virtual int YearInterval { get; set; }

        [Description("Job Id of associated job")]
        public virtual string JobId { get; set; }

        [Description("Person assignment - user")]
        public virtual string Description { get; set; }

        [Description("Logon user; default value '' (for local machine domain user can login; 'domain\\user'")]
        public virtual string LogonUser { get; set; }

        [Description("Password associated with the logon user")]
        public virtual string Password { get; set; }

        [Description("Client Unique Id (i.e. ALPHA, TEST, PROD")]
        public virtual string UniqueClientId { get; set; }

        [Description("The start date for the job")]
        public virtual DateTime StartDate { get; set; }

        [Description("The end date for the job (in the event it should no longer run). default 10 years")]
        public virtual DateTime EndDate { get; set; }

        [Description("The last time the job schedule was updated. Note: this is used to determine a discrepancy between job and job schedule when the job service starts")]
        public virtual DateTime LastEdit { get; set; }

        [Description("The last time the job executed.")]
        public virtual DateTime LastRunDate { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }

        private void Initialise()
        {
            // Daily is the default frequency, and all seven interval fields stay 0 until set.
            Frequency = JobScheduleFrequency.Daily;
            // Three separate DateTime.Now reads are made, so StartDate, EndDate and LastEdit can
            // differ by the ticks that pass between calls. All three values are local time, not
            // UTC.
            StartDate = DateTime.Now;
            // AddYears moves ten calendar years ahead and clamps the day when the target month is
            // shorter.
            EndDate = DateTime.Now.AddYears(10);
            LastEdit = DateTime.Now;
            // SqlDateTime.MinValue is the earliest value a SQL Server datetime column accepts.
            // DateTime.MinValue falls below that range and could not be written to such a column.
            LastRunDate = SqlDateTime.MinValue.Value;
            Description = String.Empty;
            LogonUser = string.Empty;
            // JobId, UniqueClientId and the interval fields are not touched here, so the strings
            // are null and the integers are 0.
            Password = string.Empty;
        }
    }
}

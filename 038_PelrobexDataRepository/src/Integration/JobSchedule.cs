/*
 * Persistent schedule for a job, holding a frequency, one interval count for each time unit from
 * seconds to years, a start and end date, and run and edit times. Both constructors set defaults:
 * daily frequency, a start time of now, an end ten years from now, and a last edit time of now.
 * They also set empty description, logon user and password. Interval counts start at 0, and JobId
 * and UniqueClientId start null. Version is filled by the database, as JobScheduleMap shows.
 * Equality signature uses only Id.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
    [Serializable]
    public class JobSchedule : CRUDDomainObject<JobSchedule>, IJobScheduleEntity
    {
        public JobSchedule()
        {
            Initialise();
        }

        public JobSchedule(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual int Id { get; set; }
        public virtual JobScheduleFrequency Frequency { get; set; }
        public virtual int SecondInterval { get; set; }
        public virtual int MinuteInterval { get; set; }
        public virtual int HourInterval { get; set; }
        public virtual int DayInterval { get; set; }
        public virtual int WeekInterval { get; set; }
        public virtual int MonthInterval { get; set; }
        public virtual int YearInterval { get; set; }
        public virtual string JobId { get; set; }
        public virtual string Description { get; set; }
        public virtual string LogonUser { get; set; }
        public virtual string Password { get; set; }
        public virtual string UniqueClientId { get; set; }
        public virtual DateTime StartDate { get; set; }
        public virtual DateTime EndDate { get; set; }
        public virtual DateTime LastEdit { get; set; }
        public virtual DateTime LastRunDate { get; set; }
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// Only Id makes up the signature, so all unsaved schedules with the default id 0 share a
        /// signature.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[]
                       {
                                                      (GetType().GetProperty("Id"))
                                                  };
        }

        private void Initialise()
        {
            Frequency = JobScheduleFrequency.Daily;
            StartDate = System.DateTime.Now;
            EndDate = System.DateTime.Now.AddYears(10);
            LastEdit = System.DateTime.Now;
            // SqlDateTime.MinValue is used because DateTime.MinValue falls outside the SQL Server
            // datetime range, so the "never run" value can still be stored.
            LastRunDate = SqlDateTime.MinValue.Value;
            Description = String.Empty;
            LogonUser = string.Empty;
            Password = string.Empty;
        }
    }
}

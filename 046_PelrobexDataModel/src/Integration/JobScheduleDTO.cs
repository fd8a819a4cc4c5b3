/*
 * Serializable schedule for a job that fills IJobScheduleEntity with a frequency, one interval per
 * unit from seconds to years, a tenant, logon details and start, end, edit and last-run dates. It
 * holds data only.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.Data.Model.Integration
{
    /// <summary>Serializable Job DTO. Must include Id field, and JobId, as
    /// used by JobScheduler. 
    /// </summary>
    [Serializable]
    public class JobScheduleDTO : IJobScheduleEntity
    {
        public int Id { get; set; }
        /// <summary>
        /// Every unit has its own interval member, all defaulting to 0; nothing here ties Frequency
        /// to one of them.
        /// </summary>
        public JobScheduleFrequency Frequency { get; set; }
        public int SecondInterval { get; set; }
        public int MinuteInterval { get; set; }
        public int HourInterval { get; set; }
        public int DayInterval { get; set; }
        public int WeekInterval { get; set; }
        public int MonthInterval { get; set; }
        public int YearInterval { get; set; }
        public int TenantId { get; set; }
        public string JobId { get; set; }        
        public string Description { get; set; }
        public string LogonUser { get; set; }
        public string Password { get; set; }
        public string UniqueClientId { get; set; }
        /// <summary>
        /// All four dates are non-nullable, so an unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastEdit { get; set; } 
        public DateTime LastRunDate { get; set; } 
    }
}

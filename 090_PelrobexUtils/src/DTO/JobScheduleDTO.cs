/*
 * Holds the fields of one job schedule as settable properties behind IJobScheduleEntity, marked
 * Serializable so instances can pass through .NET serialization.
 */
using System;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// Job Schedule DTO class
    /// </summary>
    [Serializable]
    public class JobScheduleDTO : IJobScheduleEntity
    {
        #region [Public]
        public int Id { get; set; }
        public int TenantId { get; set; }
        /// <summary>
        /// Written with its full namespace because Pelrobex.Resources is not imported in this file.
        /// </summary>
        public Pelrobex.Resources.JobScheduleFrequency Frequency { get; set; }
        /// <summary>
        /// Holds one interval for each time unit, from seconds to years; nothing here sets
        /// defaults, so each starts at zero.
        /// </summary>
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
        /// <summary>
        /// Each date starts at DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastEdit { get; set; }
        public DateTime LastRunDate { get; set; }
        #endregion
    }
}

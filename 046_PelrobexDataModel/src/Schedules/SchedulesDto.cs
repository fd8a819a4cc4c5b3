/*
 * Carries one job schedule through both DataContractSerializer and binary serialization. Every
 * property is a [DataMember] and the class is [Serializable], so both serializers see the same
 * fields.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Schedules
{
    /// <summary>
    /// A job schedule: the job to start, who it runs as, and when and how often it fires.
    /// Password is the plain (decrypted) text.
    /// </summary>
    [DataContract]
    [Serializable]
    public class SchedulesDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public JobScheduleFrequency Frequency { get; set; }
        [DataMember]
        public int SecondInterval { get; set; }
        [DataMember]
        public int MinuteInterval { get; set; }
        [DataMember]
        public int HourInterval { get; set; }
        [DataMember]
        public int DayInterval { get; set; }
        /// <summary>
        /// The week, month and year intervals, LastEdit and LastRunDate have no counterpart in
        /// IJobScheduleEntity, whose intervals stop at DayInterval.
        /// </summary>
        [DataMember]
        public int WeekInterval { get; set; }
        [DataMember]
        public int MonthInterval { get; set; }
        [DataMember]
        public int YearInterval { get; set; }
        [DataMember]
        public string JobId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string LogonUser { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string UniqueClientId { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public DateTime LastEdit { get; set; }
        [DataMember]
        public DateTime LastRunDate { get; set; }
    }
}

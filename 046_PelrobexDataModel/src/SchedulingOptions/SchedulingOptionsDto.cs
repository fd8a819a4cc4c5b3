using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.SchedulingOptions
{
    /// <summary>
    /// System options for EKL DSS "Pause all Schedules"
    /// </summary>
    [DataContract]
    [Serializable]
    public class SchedulingOptionsDto
    {
        /// <summary>
        /// The surrogate primary key ID
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The boolean to indicate wether the schedules need to be paused
        /// </summary>
        [DataMember]
        public bool PauseSchedules { get; set; }

        /// <summary>
        /// Whether Run Now is allowed while the active-times grid blacks the hour out
        /// </summary>
        [DataMember]
        public bool AllowRunNowInBlackout { get; set; }

        /// <summary>
        /// Days of audit rows the scheduler keeps
        /// </summary>
        [DataMember]
        public int AuditRetainedDays { get; set; }

        /// <summary>
        /// The serialised active-times grid; null when every hour is active
        /// </summary>
        [DataMember]
        public string ActiveGrid { get; set; }
    }
}

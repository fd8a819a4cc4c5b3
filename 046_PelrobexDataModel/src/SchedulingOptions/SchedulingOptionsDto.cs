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
    }
}

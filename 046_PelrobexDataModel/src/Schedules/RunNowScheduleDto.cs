/*
 * Carries the id of a single job as a serialisable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.Schedules
{
    [DataContract]
    [Serializable]
    public class RunNowScheduleDto
    {
        [DataMember]
        public string JobId { get; set; }
    }
}

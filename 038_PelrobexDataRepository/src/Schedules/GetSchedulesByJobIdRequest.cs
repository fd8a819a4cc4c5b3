/*
 * Asks for all job schedules attached to one job, given by its string JobId, as transfer objects;
 * when none match, the result is an empty sequence.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class GetSchedulesByJobIdRequest : IRequest<IEnumerable<SchedulesDto>>
    {
        public GetSchedulesByJobIdRequest(string jobId)
        {
            JobId = jobId;
        }

        public string JobId { get; }
    }
}

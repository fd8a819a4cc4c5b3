/*
 * Asks, by an integer Id held in DataServerId, for one job schedule as a transfer object.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using System;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class GetByIdRequest : IRequest<SchedulesDto>
    {
        public GetByIdRequest(int dataServerId)
        {
            DataServerId = dataServerId;
        }

        public int DataServerId { get; }
    }
}

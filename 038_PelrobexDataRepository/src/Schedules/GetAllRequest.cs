/*
 * MediatR request with no parameters that asks for every stored job schedule as transfer objects.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<SchedulesDto>>
    {
        public GetAllRequest() { }
    }
}

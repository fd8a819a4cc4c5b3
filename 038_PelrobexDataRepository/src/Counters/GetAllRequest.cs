/*
 * A request with no parameters for all counters, answered as a sequence of CounterDto.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Data.Repository.Counters
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<CounterDto>>
    {
        public GetAllRequest()
        {
        }
    }
}

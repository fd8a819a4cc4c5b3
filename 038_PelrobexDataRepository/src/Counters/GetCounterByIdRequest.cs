/*
 * Carries the CounterId to look up; the answer is a CounterDto, or null when nothing matches.
 */
using MediatR;
using Pelrobex.Data.Model.Counters;
using System;

namespace Pelrobex.Data.Repository.Counters
{
    [Serializable]
    public class GetCounterByIdRequest : IRequest<CounterDto?> {
        public GetCounterByIdRequest(string counterId) {
            CounterId = counterId;
        }
        public string CounterId { get; }
    }
}

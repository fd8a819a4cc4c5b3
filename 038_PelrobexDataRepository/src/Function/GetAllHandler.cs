/*
 * Loads every function from the repository and maps each one to a DTO.
 */
using MediatR;
using Pelrobex.Data.Model.Function;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Function
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<FunctionsDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<FunctionsDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var functions = await _repository.RetrieveAll<Functions>();
            // Select is deferred, so the mapping runs when the caller enumerates the result, once
            // per enumeration.
            return  functions.Select(FunctionsMapper.Build);

        }

    }

}

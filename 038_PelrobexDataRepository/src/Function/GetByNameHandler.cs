/*
 * Finds a function by exact name. It loads all functions and searches them in memory, and returns
 * null when none matches.
 */
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Function
{
    internal class GetByNameHandler : IRequestHandler<GetByNameRequest, Model.Function.FunctionsDto>
    {
        private readonly HibernateRepository _repository;

        public GetByNameHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<Model.Function.FunctionsDto> Handle(GetByNameRequest request, CancellationToken cancellationToken)
        {
            var functions = await _repository.RetrieveAll<Functions>();
            // The == comparison is ordinal and case-sensitive. When names are duplicated, the
            // first match in the repository's order wins.
            var function = functions.ToList().FirstOrDefault(i=> i.Name == request.FunctionName);
            if (function == null)
            {
                return null;
            }
            return FunctionsMapper.Build(function);
        }

    }

}

/*
 * Loads every lookup key template from the repository and returns them as DTOs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyTemplateGetAllHandler : IRequestHandler<LookupKeyTemplateGetAllRequest, IEnumerable<LookupKeyTemplateDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyTemplateGetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupKeyTemplateDto>> Handle(LookupKeyTemplateGetAllRequest request, CancellationToken cancellationToken)
        {
            var lookupKeysTemplates = await _repository.RetrieveAll<LookupKeyTemplate>();

            // The mapping is deferred and runs each time the caller enumerates the result.
            return lookupKeysTemplates.Select(LookupKeyTemplateMapper.Build);
        }
    }
}

/*
 * Resolves a by-parent lookup request into at most one mapped key definition. It filters by lookup
 * id and parent id and, only when a parent id is supplied, also by lookup value.
 */
using System.Linq;
using System.Threading;
using MediatR;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyDefinitionByParentHandler : IRequestHandler<LookupKeyDefinitionByParentRequest, LookupKeyDefinitionDto>
    {
        private readonly HibernateRepository _repository;
        public LookupKeyDefinitionByParentHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDefinitionDto> Handle(LookupKeyDefinitionByParentRequest request, CancellationToken cancellationToken)
        {
            var query = _repository.Query<LookupKeyDefinition>().Where(i => i.LookupId == request.LookupId && i.Parent.Id == request.ParentId);
            // Without a parent id the value filter is skipped, so the first definition matching
            // the lookup and parent conditions is returned whatever its value.
            if (request.ParentId.HasValue)
            {
                query = query.Where(i => i.LookupValue == request.LookupValue);
            }

            // FirstOrDefault runs the query synchronously, and when nothing matches the handler
            // returns null rather than mapping.
            var firstOrDefault = query.FirstOrDefault();
            return firstOrDefault == null ? null : await Task.FromResult(LookupKeyDefinitionMapper.Build(firstOrDefault));
        }
    }
}

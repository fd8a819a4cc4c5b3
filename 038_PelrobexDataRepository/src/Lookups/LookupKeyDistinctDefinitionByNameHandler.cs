/*
 * Returns the distinct key names of all definitions belonging to one lookup. Handle filters by
 * LookupId in the database query. Sorting, projection and duplicate removal then run in memory on
 * the loaded list.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDistinctDefinitionByNameHandler : IRequestHandler<LookupKeyDistinctDefinitionByNameRequest, LookupKeyDistinctDefinitionByNameResult>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDistinctDefinitionByNameHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDistinctDefinitionByNameResult> Handle(LookupKeyDistinctDefinitionByNameRequest request, CancellationToken cancellationToken)
        {
            // Sorting is by parent id, with roots counted as 0, not by depth. Roots come first,
            // and children of a parent with id 3 come before children of a parent with id 7.
            // Distinct then keeps one entry per KeyName.
            var result = (await _repository.Query<LookupKeyDefinition>()
                    .Where(i => i.LookupId == request.LookupId)
                    .ToListAsync())
                .OrderBy(i => i.Parent?.Id ?? 0)
                .Select(i => i.KeyName)
                .Distinct()
                .ToList();

            return new LookupKeyDistinctDefinitionByNameResult()
            {
                LookupId = request.LookupId,
                LookupKeyNames = result
            };
        }
    }

    public class LookupKeyDistinctDefinitionByNameRequest : IRequest<LookupKeyDistinctDefinitionByNameResult>
    {
        public LookupKeyDistinctDefinitionByNameRequest(string lookupId)
        {
            LookupId = lookupId;
        }

        public string LookupId { get; }
    }
}

/*
 * Loads every custom property set, maps each one without its properties, and sorts the DTOs by
 * name in memory using the default string comparer.
 */
using System.Collections.Generic;
using MediatR;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    // ReSharper disable once UnusedMember.Global
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IList<CustomPropertySetDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IList<CustomPropertySetDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            // Sorting runs after mapping, on the DTOs, so the order in which RetrieveAll returns
            // rows does not affect the result.
            return (await _repository.RetrieveAll<CustomPropertySet>())
                .Select(cp => CustomPropertySetMapper.Build(cp))
                .OrderBy(c => c.Name)
                .ToList();
        }
    }
}

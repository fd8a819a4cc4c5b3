/*
 * Fetches one custom property set by id and maps it without its properties. An id of 0 skips the
 * query, and both 0 and an id with no matching row yield null.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    // ReSharper disable once UnusedMember.Global
    internal class GetCustomPropertySetHandler : IRequestHandler<GetCustomPropertySetRequest, CustomPropertySetDto>
    {
        private readonly HibernateRepository _repository;

        public GetCustomPropertySetHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<CustomPropertySetDto> Handle(GetCustomPropertySetRequest request, CancellationToken cancellationToken)
        {
            CustomPropertySet cs = null;
            if (request.CustomPropertySetId != 0)
            {
                cs = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == request.CustomPropertySetId).FirstOrDefaultAsync();
            }

            // Build is called with its default argument, so Properties on the result is always
            // null here.
            return cs == null ? null : CustomPropertySetMapper.Build(cs);
        }
    }
}

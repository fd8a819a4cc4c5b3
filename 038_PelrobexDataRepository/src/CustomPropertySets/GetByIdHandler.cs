using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    // ReSharper disable once UnusedMember.Global
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, CustomPropertySetDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Id 0 skips the query; it, or an id that matches no set, gives null. Properties are mapped only when the
        /// request asks for them.
        /// </summary>
        public async Task<CustomPropertySetDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            CustomPropertySet cs = null;
            if (request.CustomPropertySetId != 0)
            {
                cs = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == request.CustomPropertySetId).FirstOrDefaultAsync();
            }

            return cs == null ? null : CustomPropertySetMapper.Build(cs, request.IncludeProperties);
        }
    }
}

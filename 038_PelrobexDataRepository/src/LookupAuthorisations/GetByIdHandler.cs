/*
 * Answers a MediatR GetByIdRequest. It loads the LookupAuthorisation with the request's Id through
 * the injected HibernateRepository, then converts it to a LookupAuthorisationsDto with
 * LookupAuthorisationsMapper.
 */
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.LookupAuthorisations;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, LookupAuthorisationsDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupAuthorisationsDto> Handle(GetByIdRequest request,
            System.Threading.CancellationToken cancellationToken)
        {
            // If Retrieve yields null, Build dereferences it and throws instead of returning a
            // null dto.
            var retrievedLookupAuthorisations = await _repository.Retrieve<LookupAuthorisation>(request.Id, true);
            return LookupAuthorisationsMapper.Build(retrievedLookupAuthorisations);
        }
    }
}

/*
 * Loads one basic-auth record by id and maps it to a DTO, returning null when no entity comes
 * back.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.BasicAuth
{
    internal class GetBasicAuthByIdHandler : IRequestHandler<GetBasicAuthByIdRequest, BasicAuthDto>
    {
        readonly HibernateRepository _repository;
  
        public GetBasicAuthByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        public async Task<BasicAuthDto> Handle(GetBasicAuthByIdRequest request, CancellationToken cancellationToken)
        {
            // Unlike the add/update and delete handlers, this call passes true for
            // throwNoRetrieve.
            var basicAuthDb = await _repository.Retrieve<BasicHttpAuthEntity>(request.BasicAuthId, true);
            if (basicAuthDb == null)
                return null;

            return BasicAuthMapper.Build(basicAuthDb);
        }
    }
}

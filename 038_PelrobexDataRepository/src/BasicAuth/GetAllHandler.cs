/*
 * Returns every basic-auth record as a DTO by loading all entities and mapping each one through
 * BasicAuthMapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.BasicAuth
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<BasicAuthDto>>
    {
        readonly HibernateRepository _repository;
  
        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<BasicAuthDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var oAuths = await _repository.RetrieveAll<BasicHttpAuthEntity>();
         
            // Select is lazy, so the mapping to DTOs runs when the caller enumerates the result,
            // not inside Handle.
            return oAuths.Select(BasicAuthMapper.Build);
        }
    }
}

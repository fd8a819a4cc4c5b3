/*
 * Answers GetAllRequest by loading every OAuth entity from the repository and mapping each one to
 * an OAuthDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<OAuthDto>>
    {
        private readonly HibernateRepository _repository;
        
        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<OAuthDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var item = await _repository.RetrieveAll<OAuth>();
            // Select is lazy: each entity is mapped only when the caller enumerates the result,
            // and mapped again on every further enumeration.
            return item.Select(OAuthMapper.Build);            
        }
        

    }
}

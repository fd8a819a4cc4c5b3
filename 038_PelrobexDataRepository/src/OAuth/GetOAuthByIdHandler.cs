/*
 * Looks up one OAuth entity by the request's id and returns it mapped to an OAuthDto.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.OAuth
{
    class GetOAuthByIdHandler : IRequestHandler<GetOAuthByIdRequest, OAuthDto>
    {
        private readonly HibernateRepository _repository;
        
        public GetOAuthByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<OAuthDto> Handle(GetOAuthByIdRequest request, CancellationToken cancellationToken)
        {
            // The second argument, true, is passed through to Retrieve; the add/update and delete
            // handlers call Retrieve without it.
            var item = await _repository.Retrieve<OAuth>(request.OAuthId, true);
            return OAuthMapper.Build(item);            
        }
        

    }
}

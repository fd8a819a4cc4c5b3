/*
 * Inserts or updates one OAuth record through MediatR. AddUpdateCommand carries an OAuthDto, and
 * AddUpdateHandler picks the path from its id. A blank id, or an id that Retrieve does not find,
 * goes to CreateOAuth, which maps the DTO to a new entity and inserts it. A found entity goes to
 * UpdateOAuth, which merges the DTO into it and updates it. Both paths return a DTO mapped from
 * the saved entity, not the object that was passed in.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class AddUpdateCommand : IRequest<OAuthDto>, IPersistableRequest, IValidatorRequest
    {
        public OAuthDto OAuthDto { get; }

        public AddUpdateCommand(OAuthDto oauthDto)
        {
            OAuthDto = oauthDto;
        }
    }

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, OAuthDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<OAuthDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            OAuth oauthDb = null;
            // A null OAuthDto throws here, before any database call is made.
            if (!string.IsNullOrEmpty(request.OAuthDto.OAuthId))
            { 
                oauthDb = await _repository.Retrieve<OAuth>(request.OAuthDto.OAuthId);
            }
            
            return oauthDb == null
                       ? await CreateOAuth( request.OAuthDto )
                       : await UpdateOAuth( oauthDb, request.OAuthDto );
        }

        private async Task<OAuthDto> UpdateOAuth( OAuth oauthDb, OAuthDto oAuthDto)
        {
            var oAuth = OAuthMapper.Build( oauthDb, oAuthDto);   
            await _repository.Update( oAuth );
            return OAuthMapper.Build( oAuth );
        }

        private async Task<OAuthDto> CreateOAuth( OAuthDto oAuthDto)
        {
            var oAuth = OAuthMapper.Build(oAuthDto);
            await _repository.Insert( oAuth );
            return OAuthMapper.Build( oAuth );
        }
    }
}

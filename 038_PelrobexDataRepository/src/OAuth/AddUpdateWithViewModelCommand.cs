/*
 * Inserts or updates one OAuth record from an OAuthViewModelDto. When the view model's OAuthId is
 * neither null nor empty, the handler looks the entity up by that id. If no entity is found, it
 * builds and inserts a new one. Otherwise it merges the view model into the loaded entity and
 * updates it. Both paths build the result with OAuthMapper.BuildViewModel from the entity after
 * the repository call, so the caller gets view-model shape back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class AddUpdateWithViewModelCommand : IRequest<OAuthViewModelDto>, IPersistableRequest, IValidatorRequest
    {
        public OAuthViewModelDto OAuthViewModel { get; }

        public AddUpdateWithViewModelCommand(OAuthViewModelDto oauthViewModel)
        {
            OAuthViewModel = oauthViewModel;
        }
    }

    public class AddUpdateWithViewModelHandler : IRequestHandler<AddUpdateWithViewModelCommand, OAuthViewModelDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateWithViewModelHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<OAuthViewModelDto> Handle(AddUpdateWithViewModelCommand request, CancellationToken cancellationToken)
        {
            OAuth oauthDb = null;
            if (!string.IsNullOrEmpty(request.OAuthViewModel.OAuthId))
            { 
                oauthDb = await _repository.Retrieve<OAuth>(request.OAuthViewModel.OAuthId);
            }
            
            // An id that is set but not found is not an error: it falls through to CreateOAuth,
            // the same as an empty id.
            return oauthDb == null
                       ? await CreateOAuth( request.OAuthViewModel )
                       : await UpdateOAuth( oauthDb, request.OAuthViewModel );
        }

        private async Task<OAuthViewModelDto> UpdateOAuth( OAuth oauthDb, OAuthViewModelDto oAuthViewModel)
        {
            var oAuth = OAuthMapper.Build( oauthDb, oAuthViewModel);   
            await _repository.Update( oAuth );
            return OAuthMapper.BuildViewModel( oAuth );
        }

        private async Task<OAuthViewModelDto> CreateOAuth( OAuthViewModelDto oAuthViewModel)
        {
            var oAuth = OAuthMapper.Build(oAuthViewModel);
            await _repository.Insert( oAuth );
            return OAuthMapper.BuildViewModel( oAuth );
        }
    }
}

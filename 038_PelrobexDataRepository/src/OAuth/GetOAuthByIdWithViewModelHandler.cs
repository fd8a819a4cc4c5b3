/*
 * Answers a MediatR request for one OAuth record: Handle awaits the repository lookup by the
 * request's OAuthId, passes the loaded entity to OAuthMapper.BuildViewModel and returns the DTO it
 * builds. The request type only carries the id.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    public class GetOAuthByIdWithViewModelHandler : IRequestHandler<GetOAuthByIdWithViewModelRequest, OAuthViewModelDto>
    {
        private readonly HibernateRepository _repository;

        //------------------------------------------------------------------------------
        public GetOAuthByIdWithViewModelHandler(HibernateRepository repository)
        {
            // Stored once, so every Handle call reads through this same repository instance.
            _repository = repository;
        }

        //------------------------------------------------------------------------------
        public async Task<OAuthViewModelDto> Handle(GetOAuthByIdWithViewModelRequest request,
            CancellationToken cancellationToken)
        {
            return OAuthMapper.BuildViewModel(await _repository.Retrieve<OAuth>(request.OAuthId));
        }
    }

    //=====================================================================================
    [System.Serializable]
    public class GetOAuthByIdWithViewModelRequest : IRequest<OAuthViewModelDto>
    {
        //-------------------------------------------------------------------------------
        public GetOAuthByIdWithViewModelRequest(string oAuthId)
        {
            OAuthId = oAuthId;
        }

        /// <summary>
        /// Get-only and set only in the constructor, so the id cannot change after the request is
        /// created.
        /// </summary>
        public string OAuthId { get; }
    }
}

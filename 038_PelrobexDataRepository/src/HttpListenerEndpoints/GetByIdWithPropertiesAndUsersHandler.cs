/*
 * Fetches one endpoint by id, refreshes it through the repository and maps it with BuildWithUsers.
 * The DTO then includes the full custom property set and every linked web user.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public class GetByIdWithPropertiesAndUsersHandler : IRequestHandler<GetByIdWithPropertiesAndUsersRequest, HttpListenerEndpointDto>
  {
    private readonly HibernateRepository _repository;
    private readonly IEncryptProvider _encryptProvider;

    public GetByIdWithPropertiesAndUsersHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
    {
      _repository = repository;
      _encryptProvider = encryptProvider;
    }

    public async Task<HttpListenerEndpointDto> Handle(GetByIdWithPropertiesAndUsersRequest request, CancellationToken cancellationToken)
    {
      var endpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.EndpointId);
      // Returning early on a missing id keeps null away from the refresh and mapper calls.
      if (endpoint == null)
        return null;
      
      // The refresh runs only after the null check, and before mapping, so the DTO reflects the
      // refreshed entity.
      await _repository.RefreshObject<HttpListenerEndpoint>(endpoint);
      
      return HttpListenerEndpointMapper.BuildWithUsers(endpoint, _encryptProvider);
    }
  }
}

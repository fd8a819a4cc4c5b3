/*
 * Loads every listener endpoint with its web users and custom property set, and returns them as
 * DTOs. The handler queues eager fetches as NHibernate futures, then enumerates the endpoint
 * query. For each endpoint it awaits a refresh through the shared repository and maps the result
 * with BuildWithUsers, passing the encryption provider on to the user mapping.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public class GetAllWithPropertiesAndUsersHandler : IRequestHandler<GetAllWithPropertiesAndUsersRequest, IEnumerable<HttpListenerEndpointDto>>
  {
    private readonly HibernateRepository _repository;
    private readonly IEncryptProvider _encryptProvider;

    public GetAllWithPropertiesAndUsersHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
    {
      _repository = repository;
      _encryptProvider = encryptProvider;
    }

    public async Task<IEnumerable<HttpListenerEndpointDto>> Handle(GetAllWithPropertiesAndUsersRequest request, CancellationToken cancellationToken)
    {
      var retVal = _repository.Query<HttpListenerEndpoint>();
      // These fetches are queued as futures and their results are not read here; the loop below
      // enumerates the base query.
      retVal.FetchMany(x => x.WebUsers).ToFuture();
      retVal.Fetch(x => x.CustomPropertySet).ToFuture();
      
      var result = new List<HttpListenerEndpointDto>();
      foreach(var endpoint in retVal)
      {
        // The refresh runs once per endpoint, and it finishes before mapping so each DTO is built
        // from the refreshed entity.
        await _repository.RefreshObject<HttpListenerEndpoint>(endpoint);
        var endpointResult = HttpListenerEndpointMapper.BuildWithUsers(endpoint, _encryptProvider);
        result.Add(endpointResult);
      }

      // The list is already complete at this point, so FromResult only wraps it in a finished
      // task.
      return await Task.FromResult(result);
    }
  }
}

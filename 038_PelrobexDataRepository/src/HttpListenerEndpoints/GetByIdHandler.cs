/*
 * Fetches one endpoint by id through the repository and maps it with the plain Build. The DTO
 * therefore carries only the custom property set id, with no users and no property set contents.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  internal class GetByIdHandler : IRequestHandler<GetByIdRequest, Pelrobex.Data.Model.HttpListenerEndpoints.HttpListenerEndpointDto>
  {
    private readonly HibernateRepository _repository;

    public GetByIdHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<Pelrobex.Data.Model.HttpListenerEndpoints.HttpListenerEndpointDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
    {
      var endpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.EndpointId);

      // An unknown id yields null rather than an exception, and the custom property set handler
      // tests for that null.
      return (endpoint == null)
        ? null
        : HttpListenerEndpointMapper.Build(endpoint);
    }
  }
}

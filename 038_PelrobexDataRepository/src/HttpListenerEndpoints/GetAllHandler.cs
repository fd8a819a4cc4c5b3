/*
 * Returns every stored endpoint mapped to a DTO through HttpListenerEndpointMapper.Build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<HttpListenerEndpointDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<HttpListenerEndpointDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var endpoints = await _repository.RetrieveAll<HttpListenerEndpoint>();
            // Select is deferred, so each entity is mapped only when the caller enumerates the
            // result.
            return endpoints.Select<HttpListenerEndpoint, HttpListenerEndpointDto>(HttpListenerEndpointMapper.Build);
        }
    }
}

/*
 * Creates or updates an HTTP listener endpoint from a DTO, using the DTO's id to decide which.
 * Both paths first reject a route and HTTP method pair that another endpoint already uses,
 * throwing an exception. Creation resolves the optional custom property set by id and inserts a
 * new entity. Update copies the DTO onto the stored entity, saves it, replaces the custom property
 * set only when a different id is given, then passes the endpoint's web users to the custom
 * property helper. Both paths map the entity back to a DTO for the reply.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, HttpListenerEndpointDto>
    {
        private readonly HibernateRepository _repository;
        private readonly CustomPropertyHelper _customPropertyHelper;

        public AddUpdateHandler(HibernateRepository repository, CustomPropertyHelper customPropertyHelper)
        {
            _repository = repository;
            _customPropertyHelper = customPropertyHelper;
        }

        /// <summary>
        /// An empty or null id skips the lookup, and an id that Retrieve does not find leaves the
        /// entity null. Either way the request is treated as a create.
        /// </summary>
        public async Task<HttpListenerEndpointDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            HttpListenerEndpoint httpListenerEndpoint = null;
            if (!string.IsNullOrEmpty(request.EndpointDto.HttpListenerEndpointId))
            {
                httpListenerEndpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.EndpointDto.HttpListenerEndpointId);
            }
            HttpListenerEndpointDto answer;
            if (httpListenerEndpoint == null)
            {
                answer = await CreateHttpListenerEndpoint(request.EndpointDto);
            }
            else
            {
                answer = await UpdateHttpListenerEndpoint(httpListenerEndpoint, request.EndpointDto);
            }
            return answer;
        }

        private async Task<HttpListenerEndpointDto> CreateHttpListenerEndpoint(HttpListenerEndpointDto endpoint)
        {
            // No id is passed, so any existing endpoint with the same route and method blocks
            // creation.
            var isUnique = await IsUniqueRoute(endpoint.Route, endpoint.HttpMethod);
            if (!isUnique)
                throw new System.Exception("Route with the same Http Method is already defined.");

            CustomPropertySet customPropertySet=null;
            if (endpoint.CustomPropertySetId.HasValue)
            {
                // If no set has this id, FirstOrDefaultAsync gives null and the endpoint is built
                // without a set.
                customPropertySet = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == endpoint.CustomPropertySetId.Value).FirstOrDefaultAsync();
            }
            
            var httpListenerEndpoint = HttpListenerEndpointMapper.Build(endpoint, customPropertySet);
            await _repository.Insert(httpListenerEndpoint);
            return HttpListenerEndpointMapper.Build(httpListenerEndpoint);
        }

        private async Task<HttpListenerEndpointDto> UpdateHttpListenerEndpoint(HttpListenerEndpoint httpListenerEndpoint, HttpListenerEndpointDto endpoint)
        {
            // The endpoint's own id is excluded, so saving it with an unchanged route does not
            // clash with itself.
            var isUnique = await IsUniqueRoute(endpoint.Route, endpoint.HttpMethod, endpoint.HttpListenerEndpointId);
            if (!isUnique)
                throw new System.Exception("Route with the same Http Method is already defined.");

            httpListenerEndpoint = HttpListenerEndpointMapper.BuildToUpdate(endpoint, httpListenerEndpoint);
            await _repository.Update(httpListenerEndpoint);
            // When the DTO has no set id, the endpoint's current set is kept, not cleared. The
            // query runs only when the id differs from the current one or no set is attached.
            if (endpoint.CustomPropertySetId.HasValue)
            {
                if (httpListenerEndpoint.CustomPropertySet == null || httpListenerEndpoint.CustomPropertySet.CustomPropertySetId!=endpoint.CustomPropertySetId.Value)
                {
                    httpListenerEndpoint.CustomPropertySet = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == endpoint.CustomPropertySetId.Value).FirstOrDefaultAsync();
                }
            }
            await _customPropertyHelper.UtilisePropertyValuesForUsers(httpListenerEndpoint.WebUsers);
            return HttpListenerEndpointMapper.Build(httpListenerEndpoint);
        }

        /// <summary>
        /// Public form of the uniqueness check that takes its route, method and optional id from
        /// one DTO.
        /// </summary>
        public async Task<bool> IsUniqueRoute(IsUniqueRouteDto isUniqueRouteDto)
        {
            return await IsUniqueRoute(isUniqueRouteDto.Route, isUniqueRouteDto.HttpMethod, isUniqueRouteDto.HttpListenerEndpointId);
        }

        /// <summary>
        /// True when no endpoint matches both route and method, apart from the one with endpointId.
        /// A null or blank endpointId excludes nothing. Example: endpoint "A" uses "/orders" with
        /// GET. Checking "/orders" GET with id "A" finds no other match and gives true. Without an
        /// id, A matches and the result is false. Methods are compared as int values.
        /// </summary>
        private async Task<bool> IsUniqueRoute(string route, HttpMethod httpMethod, string endpointId = null)
        {
            return !await _repository.Query<HttpListenerEndpoint>().AnyAsync(e =>
                  e.Route == route &&
                  (int)e.HttpMethod == (int)httpMethod
                  && (string.IsNullOrWhiteSpace(endpointId) || e.HttpListenerEndpointId != endpointId));
        }
    }
}

/*
 * WCF service for HTTP listener endpoints. It lists, saves and deletes endpoints, checks route
 * uniqueness and offers the custom property sets an endpoint may choose, all through mediator
 * requests.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.IManWebUI.WebServices.Interfaces;
using CustomPropertySets = Pelrobex.Data.Repository.CustomPropertySets;

namespace Pelrobex.IManWebUI.WebServices
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required), ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class HttpListenerEndpointService : IHttpListenerEndpointService
    {
        private readonly IMediator _mediator;

        public HttpListenerEndpointService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<HttpListenerEndpointDto>> GetHttpListenerEndpoints()
        {
            return await _mediator.Send(new GetAllRequest()).ConfigureAwait(false);
        }

        public async Task<HttpListenerEndpointDto> AddOrUpdateHttpListenerEndpoint(HttpListenerEndpointDto endpoint)
        {
            return await _mediator.Send(new AddUpdateCommand(endpoint)).ConfigureAwait(false);
        }
        public async Task<bool> DeleteHttpListenerEndpoint(string httpListenerEndpointId)
        {
            return await _mediator.Send(new DeleteCommand(httpListenerEndpointId)).ConfigureAwait(false);
        }
        /// <summary>
        /// A blank or whitespace id skips the lookup and returns every set. For an endpoint whose
        /// property set can no longer change, only its current set is returned, as one id and name
        /// pair. Otherwise all sets are returned. Example: an endpoint locked to set 4 named
        /// "Orders" yields the single pair (4, "Orders").
        /// </summary>
        public async Task<IEnumerable<KeyValuePair<int, string>>> GetCustomPropertySets(string httpListenerEndpointId)
        {
            if (!string.IsNullOrWhiteSpace(httpListenerEndpointId))
            {
                // What this lookup returns for an unknown id depends on the handler. A null
                // endpoint would throw in the next call, when its id is read.
                HttpListenerEndpointDto endpoint = await _mediator.Send(new GetByIdRequest(httpListenerEndpointId)).ConfigureAwait(false);

                bool isEnabled = await IsCustomPropertySetIdDdEnabled(endpoint);
                if (!isEnabled)
                {
                    // Value throws InvalidOperationException if the endpoint has no set id.
                    CustomPropertySetDto result = await _mediator.Send(
                        new CustomPropertySets.GetByIdRequest(endpoint.CustomPropertySetId.Value, false)).ConfigureAwait(false);
                    return new List<KeyValuePair<int, string>> {new KeyValuePair<int, string>(result.CustomPropertySetId, result.Name)};
                }
            }
            IList<CustomPropertySetDto> propertySets =
                await _mediator.Send(new CustomPropertySets.GetAllRequest()).ConfigureAwait(false);

            // Each set becomes a pair of its id and name, in the order the handler returns them.
            // ToList builds the list before returning.
            return propertySets.Select(s => new KeyValuePair<int, string>(s.CustomPropertySetId, s.Name)).ToList();
        }
        public async Task<bool> IsUniqueRoute(IsUniqueRouteDto isUniqueRouteDto)
        {
            return await _mediator.Send(new IsRouteUniqueRequest(isUniqueRouteDto)).ConfigureAwait(false);
        }
        /// <summary>
        /// True means the endpoint's property set can still be changed, so the full list is
        /// offered.
        /// </summary>
        private async Task<bool> IsCustomPropertySetIdDdEnabled(HttpListenerEndpointDto endpoint)
        {
            return await
                 _mediator.Send(new CanCustomPropertySetChangeRequest(endpoint.HttpListenerEndpointId)).ConfigureAwait(false);
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    /// <summary>
    /// Answers whether an endpoint's custom property set may be changed without affecting its
    /// users' property values.
    /// </summary>
    public class CanCustomPropertySetChangeHandler : IRequestHandler<CanCustomPropertySetChangeRequest, bool>
    {
        private readonly HibernateRepository _repository;
        public CanCustomPropertySetChangeHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(CanCustomPropertySetChangeRequest request, CancellationToken cancellationToken)
        {
            HttpListenerEndpoint endpoint = null;
            if (!string.IsNullOrEmpty(request.HttpEndpointId))
            {
                endpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.HttpEndpointId);
            }
            //If no endpoint is found, then it has no users and it doesn't matter.
            if (endpoint == null) return true;
            // Refreshes from the database so that users and the property set are current.
            await _repository.RefreshObject(endpoint);

            //If no users are defined, then it doesn't matter.
            if (!endpoint.WebUsers.Any()) return true;

            //If no custom property set is defined, then it doesn't matter.
            if (endpoint.CustomPropertySet == null) return true;

            //If custom property set has no custom properties defined, then it doesn't matter.
            try
            {
                // Any failure while loading the property set counts as no properties, so the
                // change is allowed.
                await _repository.RefreshObject(endpoint.CustomPropertySet);
                return !endpoint.CustomPropertySet.CustomProperties.Any();
            }
            catch
            {
                return true;
            }
            
        }
    }
}

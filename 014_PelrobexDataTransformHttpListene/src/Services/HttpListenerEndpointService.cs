using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.IOC;
using MediatR;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    /// <summary>
    /// Holds the endpoint map that routes are built from; it is loaded once in the constructor and
    /// again on each Rebuild.
    /// </summary>
    public class HttpListenerEndpointService : IHttpListenerEndpointService
    {
        private readonly IMediator _mediator;
        private readonly ILicenseService _licenseService;

        public HttpListenerEndpointService(IMediator mediator, ILicenseService licenseService)
        {
            _mediator = mediator;
            _licenseService = licenseService;
            Rebuild();
        }

        public void Rebuild()
        {
            // Blocks on the async query, so Endpoints is filled before the constructor returns.
            Endpoints = AsyncHelpers.RunSync(async () =>
            {
                var retVal = await _mediator.Send(new GetAllWithPropertiesAndUsersRequest());

                // With LoadAllEndpoints false only the first returned endpoint is kept; duplicate
                // ids make ToDictionary throw.
                return LoadAllEndpoints
                    ? retVal.ToList().ToDictionary(e => e.HttpListenerEndpointId)
                    : retVal.Take(1).ToDictionary(e => e.HttpListenerEndpointId);
            });
        }

        public IReadOnlyDictionary<string, HttpListenerEndpointDto> Endpoints { get; private set; }

        /// <summary>
        /// Queries directly each call and does not read the cached Endpoints map.
        /// </summary>
        public HttpListenerEndpointDto GetEndpoint(string endpointId)
        {
            return AsyncHelpers.RunSync(async () => await _mediator.Send(new GetByIdWithPropertiesAndUsersRequest(endpointId)));
        }

        /// <summary>
        /// Every endpoint is loaded when the license is not activated, or when it is activated and
        /// has WebAPI.
        /// </summary>
        private bool LoadAllEndpoints => !_licenseService.IsActivated || (_licenseService.IsActivated && _licenseService.HasWebAPI);
    }
}

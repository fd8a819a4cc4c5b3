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
    /// Holds the endpoint map that routes are built from; it is loaded at host start
    /// (EndpointCacheInitialiser) and again on each Rebuild. Loading in the constructor would query
    /// the database while the container is still creating this single instance.
    /// </summary>
    public class HttpListenerEndpointService : IHttpListenerEndpointService
    {
        private readonly IMediator _mediator;
        private readonly ILicenseService _licenseService;

        public HttpListenerEndpointService(IMediator mediator, ILicenseService licenseService)
        {
            _mediator = mediator;
            _licenseService = licenseService;
        }

        public void Rebuild()
        {
            // Blocks on the async query, so Endpoints is filled when this returns.
            AsyncHelpers.RunSync(RebuildAsync);
        }

        public async Task RebuildAsync()
        {
            var retVal = await _mediator.Send(new GetAllWithPropertiesAndUsersRequest());

            // With LoadAllEndpoints false only the first returned endpoint is kept; duplicate
            // ids make ToDictionary throw.
            Endpoints = LoadAllEndpoints
                ? retVal.ToList().ToDictionary(e => e.HttpListenerEndpointId)
                : retVal.Take(1).ToDictionary(e => e.HttpListenerEndpointId);
        }

        public IReadOnlyDictionary<string, HttpListenerEndpointDto> Endpoints { get; private set; } = new Dictionary<string, HttpListenerEndpointDto>();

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

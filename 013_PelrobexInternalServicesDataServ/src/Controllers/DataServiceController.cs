/*
 * Handles a POST that either cancels a running transform or starts one. For a cancel, a key is
 * built from the tenant id, job id and transform hash, and the cancellation registry is asked to
 * cancel it. For a start, the tenant id and authorization header are read now and wrapped in
 * providers that later work can use. The posted XML is parsed into a job definition once the
 * integration is confirmed through the mediator. A manager from the factory then schedules the
 * transform.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.InternalServices.DataService.Services;
using Pelrobex.InternalServices.Client;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using MediatR;
using Pelrobex.Data.Repository.Integration;
using System.Xml;
using Pelrobex.Data.Repository;
using System;

namespace Pelrobex.InternalServices.DataService.Controllers
{
    [ApiController]
    [Route("/DataService")]
    public class DataServiceController : ControllerBase
    {
        private readonly IDataServiceManagerFactory _dataServiceManagerFactory;
        private readonly IClientAuthenticationHeaderProvider _clientAuthenticationHeader;
        private readonly ITenantProvider _tenantProvider;
        private readonly IMediator _mediator;
        /// <summary>
        /// Cancel requests reach running transforms through this registry, using a key made of
        /// tenant id, job id and transform hash.
        /// </summary>
        private readonly ITransformCancellationRegistry _cancellationRegistry;

        public DataServiceController(IDataServiceManagerFactory dataServiceManagerFactory, IClientAuthenticationHeaderProvider clientAuthenticationHeader, ITenantProvider tenantProvider, IMediator mediator, ITransformCancellationRegistry cancellationRegistry)
        {
            _dataServiceManagerFactory = dataServiceManagerFactory;
            _clientAuthenticationHeader = clientAuthenticationHeader;
            _tenantProvider = tenantProvider;
            _mediator = mediator;
            _cancellationRegistry = cancellationRegistry;
        }

        [HttpPost("ExecuteTransform")]
        public async Task<DataServiceResponse> ExecuteTransform([FromBody] DataServiceRequest dataServiceRequest)
        {

            // A cancel request returns here, so no XML is parsed and nothing is scheduled. Status
            // is whatever Cancel returned. A cancel for a key the registry does not hold still
            // returns the CancelSuccess message, but with Status false.
            if (dataServiceRequest.IsCancellationRequested)
            {
                var tenantId = _tenantProvider.GetTenant().Id;
                // All three parts must match the key the transform was registered under, or Cancel
                // finds nothing.
                var cancellationKey = TransformCancellationKey.For(tenantId, dataServiceRequest.JobId, dataServiceRequest.TransformHash);
                var wasCancelled = _cancellationRegistry.Cancel(cancellationKey);
               
                return new DataServiceResponse
                {
                    Message = DataServiceRsrc.CancelSuccess,
                    Status = wasCancelled
                };
            }

            // Captures the tenantId and captured it in a closure
            // This is to deal with SignalR when adding the hub context to transactions. transactions and their children 
            // are created on a background thread 
            var tenantProvider = new CapturedValueTenantProvider(_tenantProvider.GetTenant().Id);

            // Reads the header value now and passes the value, not the request-scoped provider, so
            // later work keeps the header as it was at this point.
            var clientAuthenticationHeaderProvider = new ThreadSafeClientAuthenticationHeaderProvider(_clientAuthenticationHeader.AuthorizationHeader);

            //Load the job definition that has been posted from the caller
            JobDefinition.JobDefinition jobDefinition = await LoadJobDefinitionXml(dataServiceRequest);

            // The factory picks the manager from the parsed job definition. The success response
            // is built only after ScheduleTransform's task completes.
            var dataServiceManager = _dataServiceManagerFactory.Get(jobDefinition);

            await dataServiceManager.ScheduleTransform(dataServiceRequest.TransformHash, clientAuthenticationHeaderProvider, tenantProvider);

            return new DataServiceResponse
            {
                Message = DataServiceRsrc.SuccessMessage,
                Status = true
            };          

        }

        /// <summary>
        /// Fails first if the mediator reports no integration for the job id, so the XML is never
        /// parsed for an unknown job. Any error from parsing or from building the JobDefinition is
        /// rethrown as a plain Exception. That exception keeps only the original message, prefixed
        /// with "Error loading JobDefinition XML: ".
        /// </summary>
        private async Task<JobDefinition.JobDefinition> LoadJobDefinitionXml(DataServiceRequest dataServiceRequest)
        {

            // Check if the integration exists
            bool integrationExists = await _mediator.Send(new IntegrationExistsRequest(dataServiceRequest.JobId));
            
            // The check is built with JobDefinitionException and the INTEGRATION_DOES_NOT_EXIST
            // message, formatted with the job id.
            ExceptionExtensions.Check<JobDefinitionException>(integrationExists, string.Format(DataServiceRsrc.INTEGRATION_DOES_NOT_EXIST, dataServiceRequest.JobId));


            //Load the job definition that has been posted from the caller
            try
            {
                var xmlDoc = new XmlDocument();
                // Malformed or empty XML throws here and is turned into the generic exception in
                // the catch below.
                xmlDoc.LoadXml(dataServiceRequest.JobDefinitionXml);

                return new JobDefinition.JobDefinition(xmlDoc);
            }
            catch (Exception ex)
            {
                // Report any errors when loading the XML document
                throw new Exception("Error loading JobDefinition XML: " + ex.Message);
            }
        }

        [HttpPost()]
        public async Task CloseSession()
        {
        }
    }
}

/*
 * Exposes an HTTP API that creates, queries and closes meta extenders held by an
 * IMetaPresenterFactory, each looked up by job id, hash code and the current tenant info. A client
 * first loads an extender with LoadMetaPresenter (reader side, from a stored system connection) or
 * LoadWritePresenter (writer side, from values in the request). It then queries that extender with
 * the same job id and hash code through IsPresenterLoaded, GetSupportedImports, Views,
 * GetFieldDescriptions and ValidateReaderOptions, and releases it with CloseMetaPresenter. Views
 * and GetFieldDescriptions write the extender's ImportType, which Views reads back when no import
 * type is given. The connector factory cache behind ICustomMetaExtender is read or cleared by the
 * remaining endpoints.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Data.Repository.SystemConnection;

namespace Pelrobex.InternalServices.MetaData.Controllers
{
    [Route("/metadata-api/MetaPresenter")]
    [ApiController]
    public class MetaPresenterController : ControllerBase
    {
        private readonly IMetaPresenterFactory _metaPresenterFactory;
        /// <summary>
        /// Provides the connector factory instance and its cache invalidation, despite the
        /// loader-style field name.
        /// </summary>
        private readonly ICustomMetaExtender  _customConnectorLoader;
        private readonly IMediator            _mediator;
        /// <summary>
        /// Passed to every factory call, so extender lookups are scoped to the current tenant as
        /// well as to job id and hash code.
        /// </summary>
        private readonly ITenantInfo          _tenantInfo;

        public MetaPresenterController(IMetaPresenterFactory metaPresenterFactory
                                        , Pelrobex.Utils.Model.IConfigurationProvider configurationProvider
                                        , ICustomMetaExtender customConnectorLoader
                                        , IMediator mediator
                                        , ITenantInfo tenantInfo)
        {
            _metaPresenterFactory = metaPresenterFactory;
            _customConnectorLoader = customConnectorLoader;
            _mediator = mediator;
            _tenantInfo = tenantInfo;
        }

        [HttpGet("GetLoadedInstance")]
        public async Task<ConnectorFactoryInstance> GetLoadedInstance()
        {
            return await _customConnectorLoader.GetConnectorFactory();
        }


        /// <summary>
        /// The ResponseCache attribute emits a public Cache-Control header with a max-age of
        /// 2592000 seconds (30 days), so clients and any shared cache are allowed to store the
        /// response.
        /// </summary>
        [HttpPost("LoadMetaPresenter")]
        [ResponseCache(Duration = 2592000, Location = ResponseCacheLocation.Any, NoStore = false)] 
        public async Task<LoadMetaPresenterResponse> LoadMetaPresenter([FromBody]LoadMetaPresenterRequest loadMetaPresenterRequest)
        {
            // The reader extender needs the full system connection, so the SystemId is resolved
            // through MediatR before the factory is called.
            var systemconnectorDTO = await this.GetSystemsById(loadMetaPresenterRequest.SystemId);

                var customConnectorExtender = _metaPresenterFactory.CreateConnectorMetaExtender(loadMetaPresenterRequest.JobId, loadMetaPresenterRequest.HashCode, loadMetaPresenterRequest.IsReader, systemconnectorDTO, _tenantInfo);

            // Success is reported whenever the factory call returns; failures surface only as
            // exceptions thrown from the calls above.
            return new LoadMetaPresenterResponse()
            {
                Message = MetaDataResource.SuccessMessage,
                Status = true,
            };
        }

        [HttpPost("LoadWritePresenter")]
        public async Task<LoadMetaPresenterResponse> LoadWritePresenter([FromBody]LoadWriterPresenterRequest createWriterRequest)
        {
            // No lookup here: the SystemConnectorDTO is built inline from ConnectorId and
            // ConnectorString. Task.FromResult wraps the synchronous factory result, so the await
            // completes at once.
            var customConnectorExtender = await Task.FromResult(_metaPresenterFactory.CreateWriterExtender(createWriterRequest.JobId, createWriterRequest.HashCode, new SystemConnectorDTO() { SystemId = createWriterRequest.ConnectorId, ConnectionString = createWriterRequest.ConnectorString }, createWriterRequest.WriterType, _tenantInfo));

            return new LoadMetaPresenterResponse()
            {
                Message = MetaDataResource.SuccessMessage,
                Status = true,
            };
        }

        [HttpGet("IsPresenterLoaded")]
        public async Task<IsPresenterLoadedResponse> IsPresenterLoaded([FromQuery]string jobId, [FromQuery]string hashCode)
        {
            // Returns the factory's synchronous check, which ValidateSettings also uses as a guard
            // before fetching the extender.
            var retval = await Task.FromResult(_metaPresenterFactory.HasLoadedExtender(jobId, hashCode, _tenantInfo));
            
            return new IsPresenterLoadedResponse { Status = retval };
        }

        [HttpGet("GetSupportedImports")]
        public async Task<GetSupportedImportsResponse> GetSupportedImports([FromQuery]string jobId, [FromQuery]string hashCode)
        {
            var customConnectorExtender = _metaPresenterFactory.GetMetaExtender(jobId, hashCode, _tenantInfo);
            var retval = await Task.FromResult(customConnectorExtender.PermittedImports);

            return new GetSupportedImportsResponse{PermittedImports = retval};
        }

        [HttpGet("Views")]
        public async Task<ViewsResponse> Views([FromQuery]string jobId, [FromQuery]string hashCode, [FromQuery] string importType)
        {
            var customConnectorExtender = _metaPresenterFactory.GetMetaExtender(jobId, hashCode, _tenantInfo);
            // The request fails only when neither the query string nor the extender already
            // carries an import type.
            if (String.IsNullOrEmpty(importType) && String.IsNullOrEmpty(customConnectorExtender.ImportType))
            {
                throw new Exception(ConnectorsRsrc.CONNECTOR_IMPORT_TYPE_NOT_SET_EXCEPTION);
            }

            // A non-empty importType overwrites the stored one before indexing. For example, with
            // a stored type of "X", importType "Y" sets ImportType to "Y" and returns the "Y"
            // records, while an empty importType returns the "X" records.
            if (!String.IsNullOrEmpty(importType))
            {
                customConnectorExtender.ImportType = importType;
            }

            // When importType is empty, the extender's ImportType is left as is and the document
            // is indexed by that stored ImportType.
            var retval = await Task.FromResult(customConnectorExtender.MetaDataDocument[customConnectorExtender.ImportType].Records);
            return new ViewsResponse{Views = retval};
        }

        [HttpGet("GetFieldDescriptions")]
        public async Task<GetFieldDescriptionsResponse> GetFieldDescriptions([FromQuery]string jobId, [FromQuery]string hashCode, [FromQuery]string importType, [FromQuery]string viewId)
        {
            var customConnectorExtender = _metaPresenterFactory.GetMetaExtender(jobId, hashCode, _tenantInfo);

            // Unlike Views, there is no fallback to the extender's stored ImportType; the import
            // type must be given.
            if (String.IsNullOrEmpty(importType))
            {
                throw new Exception(ConnectorsRsrc.CONNECTOR_IMPORT_TYPE_NOT_SET_EXCEPTION);
            }

            var fieldDescriptionsResponse = new GetFieldDescriptionsResponse();
            // If viewId is not in that import type's document, the response is returned with
            // FieldDescriptions unset and the stored ImportType left unchanged.
            if (customConnectorExtender.MetaDataDocument[importType].Contains(viewId))
            {
                // ImportType is switched only when the view exists.
                customConnectorExtender.ImportType = importType;
                var retval = await Task.FromResult(customConnectorExtender.MetaDataDocument[importType][viewId]);
                fieldDescriptionsResponse.FieldDescriptions = retval;
            }

               
            return fieldDescriptionsResponse;
        }

        [Route("ValidateReaderOptions")]
        [HttpPost]
        public async Task<ValidateReaderOptionsResponse> ValidateSettings([FromBody] ValidateReaderOptionsRequest validateReaderOptionsRequest)
        {
            try
            {
                // A parse failure comes back as JobDefinitionException and falls through to the
                // catch below, giving OK = false with its message.
                var transformationDefinition = LoadTransformDefinition(validateReaderOptionsRequest);
                // The hash code is taken from the parsed transform definition rather than from the
                // request, so it must match the one used when the extender was loaded.
                string hashCode = transformationDefinition.HashCode;

                if (!_metaPresenterFactory.HasLoadedExtender(validateReaderOptionsRequest.JobId, hashCode, _tenantInfo))
                    return await Task.FromResult(new ValidateReaderOptionsResponse { OK = false });
                
                // Only reader extenders can validate options; a writer or other extender type
                // casts to null and yields OK = false with no message.
                var customConnectorExtender = _metaPresenterFactory.GetMetaExtender(validateReaderOptionsRequest.JobId, hashCode, _tenantInfo) as Pelrobex.Connectors.ICustomReader;
                if (customConnectorExtender == null)
                    return await Task.FromResult(new ValidateReaderOptionsResponse { OK = false });
                
                // Any exception thrown during validation becomes OK = false carrying the exception
                // message.
                customConnectorExtender.ValidateSettings(transformationDefinition, validateReaderOptionsRequest.Options, validateReaderOptionsRequest.OptionValues);

                return await Task.FromResult(new ValidateReaderOptionsResponse { OK = true });
            }
            catch (Exception ex)
            {
                return await Task.FromResult(new ValidateReaderOptionsResponse { OK = false, Message = ex.Message });
            }
        }

        [HttpPost("CloseMetaPresenter")]
        public async Task<CloseMetaPresenterResponse> CloseMetaPresenter([FromBody]CloseMetaPresenterRequest request)
        {
            // All listed hash codes for the job are closed in one call. The status message joins
            // them with ", ", so ["a", "b"] becomes "a, b", and Status is true whenever
            // CloseExtender returns.
            _metaPresenterFactory.CloseExtender(request.JobId, request.HashCodes, _tenantInfo);
            var retval = 
                await Task.FromResult(new CloseMetaPresenterResponse() 
                    { 
                        StatusMessage = string.Format(MetaDataResource.CloseResponseSuccessMessage
                        , request.JobId, string.Join(", ", request.HashCodes))
                        , Status = true 
                    });
            
            return retval;
        }

        [HttpPost("InvalidateConnectorCache")]
        public async Task<InvalidateConnectorResponse> InvalidateConnectorCache()
        {
            await _customConnectorLoader.InvalidateCache();
            // The factory is requested right after clearing, so the reload happens within this
            // request; the returned instance is discarded.
            await _customConnectorLoader.GetConnectorFactory();
            return new InvalidateConnectorResponse {Status = true};
        }

        [HttpPost("InvalidateConnector/{assembly}")]
        public async Task<InvalidateConnectorResponse> InvalidateConnector(string assembly)
        {
            // Clears a single named assembly and, unlike InvalidateConnectorCache, does not
            // request the factory again afterwards.
            await _customConnectorLoader.InvalidateConnector(assembly);
            return new InvalidateConnectorResponse {Status = true};

        }

        #region Private methods

        private async Task<SystemConnectorDTO> GetSystemsById(string systemId)
        {
            // MediatR routes GetByIdRequest to its registered handler, whose result is the
            // SystemConnectorDTO for the id.
            return await _mediator.Send(new GetByIdRequest(systemId));
        }

        private static TransformDefinition LoadTransformDefinition(ValidateReaderOptionsRequest validateReaderOptionsRequest)
        {
            try
            {
                return
                    new TransformDefinition(validateReaderOptionsRequest.TransformDefinitionString);
            }
            catch (Exception ex)
            {
                // Only the original message is carried into the resource-formatted text; the
                // caught exception is not attached as an inner exception.
                throw new JobDefinitionException(
                    string.Format(MetaDataResource.VALIDDATE_OPTIONS_CANNOT_LOAD_TFM_DEF, ex.Message));
            }
        }

        #endregion
    }
}

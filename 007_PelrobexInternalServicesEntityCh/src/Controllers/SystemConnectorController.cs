using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.SystemConnection;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Utils.DTO;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityCheck.Controllers
{
    [Route("entityCheck-api/[controller]")]
    [ApiController]
    public class SystemConnectorController : ControllerBase
    {
        private readonly ICustomMetaExtender _customConnectorLoader;
        private readonly IOAuthMergeHandler _mergeHandler;
        private readonly IMediator _mediator;

        public SystemConnectorController(ICustomMetaExtender customConnectorLoader, IOAuthMergeHandler mergeHandler, IMediator mediator)
        {
            _customConnectorLoader = customConnectorLoader;
            _mergeHandler = mergeHandler;
            _mediator = mediator;
        }

        [HttpPost("SystemConnectorCheck")]
        [HasPermission(AuthPPermissions.SystemConnectionCheck)]
        public async Task<TestResult> SystemConnectorCheck([FromBody]SystemConnnectorCheckRequest checkRequest)
        {
            var testResult = new TestResult();

            SystemConnectorDTO systemConnectorDto = checkRequest.SystemConnector;

            try
            {

                // Load the connector assembly so that CustomMetaExtender is instantiated
                var connectorModel = _customConnectorLoader.LoadAddinWithCustomExtender(checkRequest.SystemConnector.Assembly);


                // Only connectors that need authorisation get their tokens merged or reloaded;
                // others are checked with the settings exactly as sent.
                if (connectorModel.ConnectorAuthorise != null)
                {
                    // From here on the DTO may be a different instance from
                    // checkRequest.SystemConnector, carrying the merged or stored tokens.
                    systemConnectorDto = await GetSystemConnectorDto(checkRequest);
                }


                bool connectorAssigned = false;
                // Set connection properties to the cnnectors meta extender
                if (connectorModel.ConnectorModel.ImplementsConnector)
                {
                    connectorModel.ConnectorModel.MetaExtender.ConnectorSettings = systemConnectorDto;
                    connectorAssigned = true;
                }
                else if (connectorModel.ReaderModel.ImplementsConnector)
                {
                    connectorModel.ReaderModel.MetaExtender.ConnectorSettings = systemConnectorDto;
                    connectorAssigned = true;
                }

                // Ok means the settings were assigned to a meta extender; no connection is opened
                // here.
                if (connectorAssigned)
                {
                    testResult.Ok = true;
                }
                else
                {
                    testResult.Ok = false;
                    testResult.ExceptionMessage = string.Format(EntityCheckRsrc.CONNECTOR_NOT_LOADED, systemConnectorDto.Assembly);
                }

                return await Task.FromResult(testResult);
            }
            catch (Exception ex)
            {
                testResult.ExceptionMessage = ex.Message;
                testResult.Ok = false;
                return await Task.FromResult(testResult);
            }
        }

        /// <summary>
        /// This method is used to make sure that when doing an OAuth flow that the system connector has the tokens fromthe OAuth action
        /// if it's a test after getting tokens, or if no OAuth action has been done then it will return thge tokens from the entity using
        /// the connectors system ID
        /// </summary>
        /// <param name="checkRequest">The check request from the UI is being sent in</param>
        /// <returns>The SystemConnectorDTO based on the checkRequest and whether there are OAuth tokens or not</returns>
        private async Task<SystemConnectorDTO> GetSystemConnectorDto(SystemConnnectorCheckRequest checkRequest)
        {

            // A non-empty authorisation id means an OAuth action has just produced tokens, so they
            // are merged; an empty id falls back to the tokens already saved for this system.
            if (checkRequest.AuthorisationId != Guid.Empty)
            {
                return await MergeSmtpAuthDetailsWithEntity(checkRequest);
            }
            else
            {
                SystemConnectorDTO entity = await GetPersistedEntity<SystemConnectorDTO>(new GetByIdRequest(checkRequest.SystemConnector.SystemId));
                // The request's DTO is changed in place: only the two tokens come from storage,
                // every other setting stays as sent.
                SystemConnectorDTO result = checkRequest.SystemConnector;
                result.AuthToken = entity.AuthToken; 
                result.RefreshToken = entity.RefreshToken;

                return result;
            }
                
        }


        /// <summary>
        /// This is the equivalent of a secondary OAuth flow, we need to merge the OAuth tokens with the entity when doing a test
        /// </summary>
        /// <param name="checkRequest">The type of call is SystemConnectorMergeRequest</param>
        /// <returns>return the SystemConnectorDTO  with the merged Auth Tokens</returns>
        /// <exception cref="OAuthAcquisitionException">exception thrown if something goes wrong</exception>
        private async Task< SystemConnectorDTO> MergeSmtpAuthDetailsWithEntity(SystemConnnectorCheckRequest checkRequest)
        {
            try
            {
                SystemConnectorMergeRequest mergeRequest = new SystemConnectorMergeRequest()
                {
                    AuthenticationId = checkRequest.AuthorisationId,
                    Entity = checkRequest.SystemConnector
                };
                // The merge runs under the "MergeConnectorAuthentication" name; the returned
                // entity, not the request's, is what gets checked.
                var result = await _mergeHandler.MergeEntities<SystemConnectorMergeRequest, SystemConnectorDTO>("MergeConnectorAuthentication", mergeRequest);
                return result.Entity;
            }
            catch (Exception e)
            {
                // Wrapping keeps the system id and the inner message together in one text that
                // ends up in the test result.
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_MERGE_EXCEPTION, checkRequest.SystemConnector.SystemId, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// THe GetPersistedEntity is a generic mehod to try and retrieve the entity from the database when no oAuth tokens have been aquired
        /// </summary>
        /// <typeparam name="T">The Entity type is to be retrieved</typeparam>
        /// <param name="request">The IRequest being sent into MediatR</param>
        /// <returns>The Entity of the type specified by T</returns>
        /// <exception cref="OAuthAcquisitionException">throws an exceptino of the entity isn't returned</exception>
        private async Task<T> GetPersistedEntity<T>(IRequest<T> request)
        {
            try
            {
                return await _mediator.Send(request);
            }
            catch (Exception e)
            {
                // Only the type name is reported, since the request itself may not describe which
                // record was wanted.
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_CANNOT_GET_ENTITY, typeof(T).Name, Environment.NewLine, e.Message));
            }
        }
    }
}

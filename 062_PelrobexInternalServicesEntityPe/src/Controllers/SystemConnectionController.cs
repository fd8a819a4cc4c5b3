using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.SystemConnector;
using Pelrobex.Data.Repository.SystemConnection;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
///     Controller class for System Connector 
/// </summary>
[ApiController]
[Route("entity-api/[controller]")]
public class SystemConnectionController : ControllerBase
{
    /// <summary>
    /// All reads and writes go through the mediator; only the merge uses the second dependency.
    /// </summary>
    private readonly IMediator _mediator;
    /// <summary>
    /// Used only by AddOrUpdateWithAuthorisation to merge stored sign-in details into a connector.
    /// </summary>
    private readonly IOAuthMergeHandler _mergeHandler;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="mediator"></param>
    /// <param name="mergeHandler"></param>
    public SystemConnectionController(IMediator mediator, IOAuthMergeHandler mergeHandler)
    {
        _mediator = mediator;
        _mergeHandler = mergeHandler;
    }

    /// <summary>
    ///     Gets a list of system connectors
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [HasPermission(AuthPPermissions.SystemConnectionRead)]
    public async Task<IEnumerable<SystemConnectorDTO>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }

    /// <summary>
    ///     Gets system connector by Id
    /// </summary>
    /// <returns></returns>
    [HttpGet("{systemConnectorId}")]
    [HasPermission(AuthPPermissions.SystemConnectionRead)]
    public async Task<SystemConnectorDTO> GetById(string systemConnectorId)
    {
        // The id is a string, so any route segment reaches the handler; an unknown id is resolved
        // there.
        return await _mediator.Send(new GetByIdRequest(systemConnectorId));
    }

    /// <summary>
    ///     Adds or updates system connectors with entities
    /// </summary>
    /// <param name="systemConnector"></param>
    /// <returns></returns>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SystemConnectionCreateUpdate)]
    public async Task<SystemConnectorDTO> AddOrUpdate(SystemConnectorDTO systemConnector)
    {
        // This path stores the connector as posted, with no merge of sign-in details.
        return await _mediator.Send(new AddUpdateCommand(systemConnector));
    }
    
    /// <summary>
    /// Adds or updates system connector with Authorisation 
    /// </summary>
    /// <param name="systemConnectorAddUpdateRequest"></param>
    /// <returns></returns>
    [HttpPost("AddOrUpdateWithAuthorisation")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SystemConnectionCreateUpdate)]
    public async Task<SystemConnectorDTO> AddOrUpdateWithAuthorisation(SystemConnectorAddUpdateWithAuthRequest systemConnectorAddUpdateRequest)
    {
        // Merging comes first so the saved connector carries the merged details; a merge failure
        // throws before anything is saved.
        var processedEntity = await MergeAuthDetailsWithEntity(systemConnectorAddUpdateRequest);
        var result = await _mediator.Send(new AddUpdateCommand(processedEntity));
        // Unlike the mail server path, the connector is returned in full with no essence
        // conversion.
        return result;
    }
    /// <summary>
    ///     Deletes individual system connector by Id
    /// </summary>
    /// <param name="systemConnectorId"></param>
    /// <returns></returns>
    [HttpDelete("{systemConnectorId}")]
    [HasPermission(AuthPPermissions.SystemConnectionDelete)]
    public async Task<bool> Delete(string systemConnectorId)
    {
        return await _mediator.Send(new DeleteCommand(systemConnectorId));
    }

    /// <summary>
    /// Merges the OAuth client secret with processed entity 
    /// </summary>
    /// <param name="systemConnectorAddUpdateRequest"></param>
    /// <returns></returns>
    /// <exception cref="OAuthMergeException"></exception>
    private async Task<SystemConnectorDTO> MergeAuthDetailsWithEntity(SystemConnectorAddUpdateWithAuthRequest systemConnectorAddUpdateRequest)
    {
        try
        {
            // The posted connector is passed as-is, with no conversion, unlike the mail server
            // merge.
            var mergeData = new SystemConnectorMergeRequest
            {
                AuthenticationId = systemConnectorAddUpdateRequest.AuthorisationId, 
                Entity = systemConnectorAddUpdateRequest.SystemConnectorDto
            };
            
            // The operation name must match what the merge handler expects for connectors.
            var mergeHandlerResults =
                await _mergeHandler.MergeEntities<SystemConnectorMergeRequest, SystemConnectorDTO>("MergeConnectorAuthentication", mergeData);

            return mergeHandlerResults.Entity;
        }
        catch (Exception ex)
        {
            // Every exception is replaced by an OAuthMergeException carrying only the original
            // message on a new line, so its type and stack trace are lost.
            throw new OAuthMergeException(string.Format(ControllerRsrc.MERGE_EXCEPTION, Environment.NewLine,
                ex.Message));
        }
    }
}

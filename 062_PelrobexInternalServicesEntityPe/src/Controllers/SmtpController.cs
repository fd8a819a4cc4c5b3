using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.InternalServices.OAuthBff.Client;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
///     Controller class for Smtp Servers
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class SmtpController : ControllerBase
{
    /// <summary>
    /// Records cross the API as the essence form and are converted to and from the stored form
    /// around each command.
    /// </summary>
    private readonly IMediator _mediator;
    /// <summary>
    /// Used only by the authorised add or update path to merge stored sign-in details into the
    /// record.
    /// </summary>
    private readonly IOAuthMergeHandler _mergeHandler;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="mediator"></param>
    /// <param name="mergeHandler"></param>
    public SmtpController(IMediator mediator, IOAuthMergeHandler mergeHandler)
    {
        _mediator = mediator;
        _mergeHandler = mergeHandler;
    }

    /// <summary>
    ///     Gets a list of smtp servers
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [HasPermission(AuthPPermissions.SmtpServerRead)]
    public async Task<IEnumerable<SmtpEssenceDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }

    /// <summary>
    ///     Adds or updates smtp server
    /// </summary>
    /// <param name="smtpServer"></param>
    /// <returns></returns>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SmtpServerCreateUpdate)]
    public async Task<SmtpEssenceDto> AddOrUpdate(SmtpEssenceDto smtpServer)
    {
        // The essence is built into the full record before storing, and the stored result is
        // reduced back to an essence, so callers never receive the full record.
        var result = await _mediator.Send(new AddUpdateCommand(SmtpMapper.BuildFromEssence(smtpServer)));
        return SmtpMapper.BuildToEssence(result);
    }

    /// <summary>
    /// Adds or updates smtp server with Authentication
    /// </summary>
    /// <param name="smtpServerUpdate"></param>
    /// <returns></returns>
    [HttpPost("AddOrUpdateWithAuthorisation")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SmtpServerCreateUpdate)]
    public async Task<SmtpEssenceDto> AddOrUpdateWithAuthorisation(SmtpAddUpdateWithAuthRequest smtpServerUpdate)
    {
        // The merge must finish before the save, so the stored record already holds the merged
        // sign-in details; if the merge throws, nothing is saved.
        var processedEntity = await MergeAuthDetailsWithEntity(smtpServerUpdate);
        var result = await _mediator.Send(new AddUpdateCommand(processedEntity));
        return SmtpMapper.BuildToEssence(result);
    }

    /// <summary>
    ///     Deletes individual smtp server by Id
    /// </summary>
    /// <param name="smtpServerId"></param>
    /// <returns></returns>
    [HttpDelete("{smtpServerId}")]
    [HasPermission(AuthPPermissions.SmtpServerDelete)]
    public async Task<bool> Delete(string smtpServerId)
    {
        return await _mediator.Send(new DeleteCommand(smtpServerId));
    }

    /// <summary>
    /// Merges the OAuth client secret with processed entity 
    /// </summary>
    /// <param name="smtpServerUpdate"></param>
    /// <returns></returns>
    /// <exception cref="OAuthMergeException"></exception>
    private async Task<SmtpDto> MergeAuthDetailsWithEntity(SmtpAddUpdateWithAuthRequest smtpServerUpdate)
    {
        try
        {
            // The entity is converted from its essence here, so the merge handler works on the
            // full record.
            var mergeData = new SmtpMergeRequest
            {
                AuthenticationId = smtpServerUpdate.AuthorisationId, 
                Entity = SmtpMapper.BuildFromEssence(smtpServerUpdate.SmtpEssenceDto)
            };

            // The string names the merge operation the handler runs and must match the name it
            // expects.
            var mergeHandlerResults = 
                await _mergeHandler.MergeEntities<SmtpMergeRequest, SmtpDto>("MergeSmtpAuthentication", mergeData);

            return mergeHandlerResults.Entity;
        }
        catch (Exception ex)
        {
            // Any failure, including one thrown by the essence conversion, is rewrapped as an
            // OAuthMergeException; only the inner message is kept, and the original exception is
            // not attached.
            throw new OAuthMergeException(string.Format(ControllerRsrc.MERGE_EXCEPTION, Environment.NewLine,
                ex.Message));
        }
    }
}

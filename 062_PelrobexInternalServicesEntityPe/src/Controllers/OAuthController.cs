/*
 * Serves OAuth records at entity-api/OAuth, passing reads, plain saves and deletes straight to
 * MediatR handlers. The AddOrUpdateWithAuthorisation route adds a step before saving. It converts
 * the view model to an OAuthDto and sends it, with an authorisation id, to IOAuthMergeHandler
 * under the operation name MergeOauthAuthentication. Only the merged entity is then saved through
 * AddUpdateCommand and mapped back to a view model.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.InternalServices.OAuthBff.Model;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class OAuthController : ControllerBase
{
    private readonly IMediator _mediator;
    private readonly IOAuthMergeHandler _mergeHandler;

    public OAuthController(IMediator mediator, IOAuthMergeHandler mergeHandler)
    {
        _mediator = mediator;
        _mergeHandler = mergeHandler;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.OAuthRead)]
    public async Task<IEnumerable<OAuthViewModelDto>> Get()
    {
        return await _mediator.Send(new GetAllWithViewModelRequest());
    }

    [HttpGet("{oAuthId}")]
    [HasPermission(AuthPPermissions.OAuthRead)]
    public async Task<OAuthViewModelDto> GetById(string oAuthId)
    {
        return await _mediator.Send(new GetOAuthByIdWithViewModelRequest(oAuthId));
    }

    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.OAuthCreateUpdate)]
    public async Task<OAuthViewModelDto> AddOrUpdate(OAuthViewModelDto oAuth)
    {
        // This path saves the view model through its own command with no merge step.
        return await _mediator.Send(new AddUpdateWithViewModelCommand(oAuth));
    }

    [HttpPost("AddOrUpdateWithAuthorisation")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.OAuthCreateUpdate)]
    public async Task<OAuthViewModelDto> AddOrUpdateWithAuthorisation(OAuthAddUpdateWithAuthRequest oAuthServerUpdate)
    {
        // The merge runs before the save, so if it throws, no AddUpdateCommand is sent.
        var mergedEntity = await MergeAuthDetailsWithEntity(oAuthServerUpdate);

        var response = await _mediator.Send(new AddUpdateCommand(mergedEntity));

        return OAuthMapper.ToViewModel(response);
    }

    [HttpDelete("{oAuthId}")]
    [HasPermission(AuthPPermissions.OAuthDelete)]
    public async Task<bool> Delete(string oAuthId)
    {
        return
            await _mediator.Send(new DeleteCommand(oAuthId));
    }

    /// <summary>
    /// Any exception from mapping or merging is rethrown as OAuthMergeException. Its message is the
    /// MERGE_EXCEPTION resource filled with a newline and the original message, so callers see one
    /// exception type for every merge failure.
    /// </summary>
    private async Task<OAuthDto> MergeAuthDetailsWithEntity(OAuthAddUpdateWithAuthRequest oAuthServerUpdate)
    {
        try
        {
            var mergeRequest = new OAuthMergeRequest
            {
                AuthenticationId = oAuthServerUpdate.AuthorisationId,
                Entity = OAuthMapper.DirectToDto(oAuthServerUpdate.OAuthViewModelDto)
            };

            var mergeResponse = await _mergeHandler.MergeEntities<OAuthMergeRequest, OAuthDto>("MergeOauthAuthentication",
                mergeRequest);


            // The merge response carries the combined entity, and that entity, not the posted one,
            // is what gets persisted.
            return mergeResponse.Entity;
        }
        catch (Exception e)
        {
            throw new OAuthMergeException(string.Format(ControllerRsrc.MERGE_EXCEPTION, Environment.NewLine,
                e.Message));
        }
    }
}

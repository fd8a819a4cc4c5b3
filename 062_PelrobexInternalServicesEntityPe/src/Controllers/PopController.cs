/*
 * Serves POP server records at entity-api/Pop. Clients exchange PopEssenceDto while the handlers
 * work on PopDto, so saves convert with PopServerMapper.BuildFromEssence on the way in and
 * BuildToEssence on the way out. Reads and deletes go straight through MediatR.
 * AddOrUpdateWithAuthorisation first merges the converted entity with an authorisation id through
 * IOAuthMergeHandler under the operation MergePop3Authentication, then saves the merged result.
 */
using Pelrobex.AuthPermissions.AspNetCore;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.InternalServices.OAuthBff.Model;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class PopController : ControllerBase
{
    private readonly IMediator _mediator;
    private readonly IOAuthMergeHandler _mergeHandler;

    public PopController(IMediator mediator, IOAuthMergeHandler mergeHandler)
    {
        _mediator = mediator;
        _mergeHandler = mergeHandler;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.PopServerRead)]
    public async Task<IEnumerable<PopEssenceDto>> Get()
    {
        // Listing returns essences straight from the handler, with no mapper step in this
        // controller.
        return await _mediator.Send(new GetAllRequest());
    }

    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.PopServerCreateUpdate)]
    public async Task<PopEssenceDto> AddOrUpdate(PopEssenceDto popServer)
    {
        var response = await _mediator.Send(new AddUpdateCommand(PopServerMapper.BuildFromEssence(popServer)));

        return PopServerMapper.BuildToEssence(response);
    }

    [HttpPost("AddOrUpdateWithAuthorisation")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.PopServerCreateUpdate)]
    public async Task<PopEssenceDto> AddOrUpdateWithAuthorisation(PopAddUpdateWithAuthRequest popServerUpdate)
    {
        // The merge comes before the save, so a merge failure ends the request before
        // AddUpdateCommand is sent.
        var mergedEntity = await MergeAuthDetailsWithEntity(popServerUpdate);

        var response =
            await _mediator.Send(new AddUpdateCommand(mergedEntity));

        return PopServerMapper.BuildToEssence(response);
    }

    [HttpDelete("{popServerId}")]
    [HasPermission(AuthPPermissions.PopServerDelete)]
    public async Task<bool> Delete(string popServerId)
    {
        // The id comes from the route, and the handler's bool is returned unchanged.
        return await _mediator.Send(new DeleteCommand(popServerId));
    }


    /// <summary>
    /// Failures in mapping or merging surface as OAuthMergeException, the same type the OAuth
    /// controller raises. The message is the MERGE_EXCEPTION resource text filled with a newline
    /// and the original message.
    /// </summary>
    private async Task<PopDto> MergeAuthDetailsWithEntity(PopAddUpdateWithAuthRequest popServerUpdate)
    {
        try
        {
            var mergeRequest = new Pop3MergeRequest
            {
                AuthenticationId = popServerUpdate.AuthorisationId,
                Entity = PopServerMapper.BuildFromEssence(popServerUpdate.PopEssenceDto)
            };

            var mergeResponse = await _mergeHandler.MergeEntities<Pop3MergeRequest, PopDto>("MergePop3Authentication",
                mergeRequest);


            return mergeResponse.Entity;
        }
        catch (Exception e)
        {
            throw new OAuthMergeException(string.Format(ControllerRsrc.MERGE_EXCEPTION, Environment.NewLine,
                e.Message));
        }
    }
}

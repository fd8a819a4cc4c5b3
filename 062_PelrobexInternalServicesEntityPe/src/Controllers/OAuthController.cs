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
        var response = await _mediator.Send(new GetAllWithViewModelRequest());

        return response;
    }

    [HttpGet("{oathId}")]
    [HasPermission(AuthPPermissions.OAuthRead)]
    public async Task<OAuthViewModelDto> GetById(string oathId)
    {
        var response = await _mediator.Send(new GetOAuthByIdWithViewModelRequest(oathId));

        return response;
    }

    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.OAuthCreateUpdate)]
    public async Task<OAuthViewModelDto> AddOrUpdate(OAuthViewModelDto oath)
    {
        var response = await _mediator.Send(new AddUpdateWithViewModelCommand(oath));

        return response;
    }

    [HttpPost("AddOrUpdateWithAuthorisation")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.OAuthCreateUpdate)]
    public async Task<OAuthViewModelDto> AddOrUpdateWithAuthorisation(OAuthAddUpdateWithAuthRequest oAuthServerUpdate)
    {
        var mergedEntity = await MergeAuthDetailsWithEntity(oAuthServerUpdate);

        var response = await _mediator.Send(new AddUpdateCommand(mergedEntity));

        return OAuthMapper.ToViewModel(response);
    }

    [HttpDelete("{oathId}")]
    [HasPermission(AuthPPermissions.OAuthDelete)]
    public async Task<bool> Delete(string oathId)
    {
        var response =
            await _mediator.Send(new DeleteCommand(oathId));

        return response;
    }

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


            return mergeResponse.Entity;
        }
        catch (Exception e)
        {
            throw new OAuthMergeException(string.Format(ControllerRsrc.MERGE_EXCEPTION, Environment.NewLine,
                e.Message));
        }
    }
}

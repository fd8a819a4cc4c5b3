/*
 * Lets callers list and save which web users are permitted on an HTTP listener endpoint,
 * forwarding each call through MediatR. The selected and deselected lists come from the same
 * request type and differ only in a boolean flag. Saving takes the endpoint id from the route and
 * the user list from the JSON body.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class HttpListenerWebUserController : ControllerBase
{
    private readonly IMediator _mediator;

    public HttpListenerWebUserController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    [Route("SelectedUsers/{httpEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerWebUserRead)]
    public async Task<IEnumerable<PermittedWebUserDto>> SelectedUsers(string httpEndpointId)
    {
        // Passing true asks for the selected users, while DeselectedUsers sends false on the same
        // request type.
        return await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, true));
    }

    [HttpGet]
    [Route("DeselectedUsers/{httpEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerWebUserRead)]
    public async Task<IEnumerable<PermittedWebUserDto>> DeselectedUsers(string httpEndpointId)
    {
        return await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, false));
    }

    [HttpPost]
    [Consumes("application/json")]
    [Route("SaveEndpointWebUsers/{httpEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerWebUserCreateUpdate)]
    public async Task<bool> SaveEndpointWebUsers(string httpEndpointId, IEnumerable<PermittedWebUserDto> selectedUsers)
    {
        // The whole posted collection travels in one command, and the handler's bool result is
        // returned unchanged.
        return await _mediator.Send(new SavePermittedWebUsersCommand(httpEndpointId, selectedUsers));
    }
}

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
        var response = await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, true));
        return response;
    }

    [HttpGet]
    [Route("DeselectedUsers/{httpEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerWebUserRead)]
    public async Task<IEnumerable<PermittedWebUserDto>> DeselectedUsers(string httpEndpointId)
    {
        var response = await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, false));
        return response;
    }

    [HttpPost]
    [Consumes("application/json")]
    [Route("SaveEndpointWebUsers/{httpEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerWebUserCreateUpdate)]
    public async Task<bool> SaveEndpointWebUsers(string httpEndpointId, IEnumerable<PermittedWebUserDto> selectedUsers)
    {
        var response = await _mediator.Send(new SavePermittedWebUsersCommand(httpEndpointId, selectedUsers));
        return response;
    }
}

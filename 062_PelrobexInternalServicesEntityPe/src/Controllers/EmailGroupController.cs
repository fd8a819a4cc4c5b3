/*
 * Manages email groups under entity-api/EmailGroup through three actions: list, save and delete by
 * string id. Each is gated by its own permission and forwards a MediatR request whose handler
 * returns the response value.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class EmailGroupController : ControllerBase
{
    private readonly IMediator _mediator;
    public EmailGroupController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.EmailGroupRead)]
    public async Task<IEnumerable<SimpleEmailGroupDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    /// <summary>
    /// One POST covers both adding and updating, using the same SimpleEmailGroupDto shape for input
    /// and output.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.EmailGroupCreateUpdate)]
    public async Task<SimpleEmailGroupDto> AddOrUpdate([FromBody]SimpleEmailGroupDto emailGroup)
    {
        return await _mediator.Send(new AddUpdateCommand(emailGroup));
    }
    [HttpDelete]
    [Route("{emailGroupId}")]
    [HasPermission(AuthPPermissions.EmailGroupDelete)]
    public async Task<bool> Delete(string emailGroupId)
    {
        return await _mediator.Send(new DeleteCommand(emailGroupId));
    }
}

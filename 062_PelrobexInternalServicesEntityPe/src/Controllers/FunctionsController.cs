/*
 * Serves function records under entity-api/Functions: list, fetch by id, save and delete. Each
 * action is gated by a permission and sent to MediatR, whose handler produces the response.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class FunctionsController : ControllerBase
{
    private readonly IMediator _mediator;
    public FunctionsController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.FunctionsRead)]
    public async Task<IEnumerable<FunctionsDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    /// <summary>
    /// Ids here are integers, as in the custom property set controller. A non-numeric path segment
    /// fails model binding, and ApiController answers with a 400 before the action runs.
    /// </summary>
    [HttpGet]
    [Route("{functionId}")]
    [HasPermission(AuthPPermissions.FunctionsRead)]
    public async Task<FunctionsDto> GetById(int functionId)
    {
        return await _mediator.Send(new GetByIdRequest(functionId));
    }
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FunctionsCreateUpdate)]
    public async Task<FunctionsDto> AddOrUpdate([FromBody]FunctionsDto functions)
    {
        return await _mediator.Send(new AddUpdateCommand(functions));
    }
    [HttpDelete]
    [Route("{functionId}")]
    [HasPermission(AuthPPermissions.FunctionsDelete)]
    public async Task<bool> Delete(int functionId)
    {
        return await _mediator.Send(new DeleteCommand(functionId));
    }
}

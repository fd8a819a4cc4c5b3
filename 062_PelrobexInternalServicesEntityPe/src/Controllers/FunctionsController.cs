using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Repository.Function;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
/// Functions are the only records here besides custom property sets keyed by an int id; a
/// non-numeric route value fails model binding before the handler runs.
/// </summary>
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
        var result = await _mediator.Send(new GetAllRequest());
        return result;
    }
    [HttpGet]
    [Route("{functionId}")]
    [HasPermission(AuthPPermissions.FunctionsRead)]
    public async Task<FunctionsDto> GetById(int functionId)
    {
        // GetByIdRequest here is the Function repository type taking an int.
        var result = await _mediator.Send(new GetByIdRequest(functionId));
        return result;
    }
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FunctionsCreateUpdate)]
    public async Task<FunctionsDto> AddOrUpdate([FromBody]FunctionsDto functions)
    {
        // Insert and update share this command under the Create permission.
        var result = await _mediator.Send(new AddUpdateCommand(functions));
        return result;
    }
    [HttpDelete]
    [Route("{functionId}")]
    [HasPermission(AuthPPermissions.FunctionsDelete)]
    public async Task<bool> Delete(int functionId)
    {
        // The bool from the handler is returned unchanged as the response body.
        var result = await _mediator.Send(new DeleteCommand(functionId));
        return result;
    }
}

/*
 * Exposes lookup tables over HTTP at entity-api/LookupTable, since the [controller] token takes
 * the class name without its Controller suffix. Each action builds one MediatR request or command
 * from its route or body input, sends it through the injected IMediator and returns the handler's
 * result unchanged, so all lookup logic lives in the handlers.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class LookupTableController : ControllerBase
{
    private readonly IMediator _mediator;

    public LookupTableController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.LookupTableRead)]
    public async Task<IEnumerable<LookupTableDto>> Get()
    {
        return await _mediator.Send(new LookupTableGetAllRequest());
    }

    [HttpGet("{lookupTableId}")]
    [HasPermission(AuthPPermissions.LookupTableRead)]
    public async Task<LookupTableDto> GetById(string lookupTableId)
    {
        return await _mediator.Send(new LookupTableGetByIdRequest(lookupTableId));
    }

    /// <summary>
    /// Under [ApiController] the DTO parameter binds from the JSON body, and the Consumes filter
    /// refuses other content types with 415.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.LookupTableCreateUpdate)]
    public async Task<LookupTableDto> AddOrUpdate(LookupTableDto lookupTable)
    {
        return await _mediator.Send(new LookupTableAddUpdateCommand(lookupTable));
    }

    [HttpDelete("{lookupTableId}")]
    [HasPermission(AuthPPermissions.LookupTableDelete)]
    public async Task<bool> Delete(string lookupTableId)
    {
        return
            await _mediator.Send(new LookupTableDeleteCommand(lookupTableId));
    }
}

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
        var response = await _mediator.Send(new LookupTableGetAllRequest());

        return response;
    }

    [HttpGet("{lookupTableId}")]
    [HasPermission(AuthPPermissions.LookupTableRead)]
    public async Task<LookupTableDto> GetById(string lookupTableId)
    {
        var response = await _mediator.Send(new LookupTableGetByIdRequest(lookupTableId));

        return response;
    }

    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.LookupTableCreateUpdate)]
    public async Task<LookupTableDto> AddOrUpdate(LookupTableDto lookupTable)
    {
        var response = await _mediator.Send(new LookupTableAddUpdateCommand(lookupTable));

        return response;
    }

    [HttpDelete("{lookupTableId}")]
    [HasPermission(AuthPPermissions.LookupTableDelete)]
    public async Task<bool> Delete(string lookupTableId)
    {
        var response =
            await _mediator.Send(new LookupTableDeleteCommand(lookupTableId));

        return response;
    }
}

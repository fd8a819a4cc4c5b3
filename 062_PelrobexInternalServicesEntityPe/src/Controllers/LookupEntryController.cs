/*
 * Handles the entries of a single lookup: it lists all entries for a lookup id, adds or updates
 * one entry from a JSON body, and deletes one entry. Every action forwards to MediatR and returns
 * its handler's result unchanged.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class LookupEntryController : ControllerBase
{
    private readonly IMediator _mediator;

    public LookupEntryController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    [Route("{lookupId}")]
    [HasPermission(AuthPPermissions.LookupEntryRead)]
    public async Task<IEnumerable<LookupEntryDto>> Get(string lookupId)
    {
        return await _mediator.Send(new LookupEntryGetCommand(lookupId));
    }
    
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.LookupEntryCreateUpdate)]
    public async Task<LookupEntryDto> AddOrUpdate(LookupEntryDto entry)
    {
        return await _mediator.Send(new LookupEntryAddUpdateCommand(entry));
    }

    /// <summary>
    /// An entry is addressed by its lookup id and key together, so DELETE
    /// entity-api/LookupEntry/colours/red passes lookupId colours and lookupKey red.
    /// </summary>
    [HttpDelete]
    [Route("{lookupId}/{lookupKey}")]
    [HasPermission(AuthPPermissions.LookupEntryDelete)]
    public async Task<bool> Delete(string lookupId, string lookupKey)
    {
        return await _mediator.Send(new LookupEntryDeleteCommand(lookupId, lookupKey));
    }
}

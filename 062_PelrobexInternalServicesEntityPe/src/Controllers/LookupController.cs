/*
 * Provides read, add/update and delete actions for lookups under entity-api/Lookup, each
 * forwarding a request or command to MediatR and returning the handler's result. Both reads need
 * LookupRead, while add/update and delete each need their own permission.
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
public class LookupController : ControllerBase
{
    private readonly IMediator _mediator;

    public LookupController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.LookupRead)]
    public async Task<IEnumerable<LookupDto>> Get()
    {
        return await _mediator.Send(new LookupGetAllRequest());
    }

    [HttpGet]
    [Route("{lookupId}")]
    [HasPermission(AuthPPermissions.LookupRead)]
    public async Task<LookupDto> GetById(string lookupId)
    {
        return await _mediator.Send(new LookupGetByIdRequest(lookupId));
    }


    /// <summary>
    /// One command handles both creating and updating, so callers post the whole lookup as JSON and
    /// get the resulting DTO back.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.LookupCreateUpdate)]
    public async Task<LookupDto> AddOrUpdate(LookupDto lookup)
    {
        return await _mediator.Send(new LookupAddUpdateCommand(lookup));
    }

    /// <summary>
    /// GET and DELETE share the {lookupId} template, and the HTTP verb picks between GetById and
    /// Delete.
    /// </summary>
    [HttpDelete]
    [Route("{lookupId}")]
    [HasPermission(AuthPPermissions.LookupDelete)]
    public async Task<bool> Delete(string lookupId)
    {
        return await _mediator.Send(new LookupDeleteCommand(lookupId));
    }
}

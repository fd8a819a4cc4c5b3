/*
 * Exposes custom property sets over HTTP under entity-api/CustomPropertySet. Each action is gated
 * by a permission attribute and wraps its arguments in a request or command object for MediatR,
 * whose handler does the work and supplies the returned value. The controller keeps only the
 * injected mediator, so its actions can be called in any order, and CanDelete lets a client ask
 * before calling Delete.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class CustomPropertySetController : ControllerBase
{
    private readonly IMediator _mediator;
    public CustomPropertySetController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [Route("{customPropertySetId}")]
    [HasPermission(AuthPPermissions.CustomPropertySetRead)]
    public async Task<CustomPropertySetDto> GetCustomPropertySet(int customPropertySetId)
    {
        return await _mediator.Send(new GetCustomPropertySetRequest(customPropertySetId));
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.CustomPropertySetRead)]
    public async Task<List<CustomPropertySetDto>> GetCustomPropertySets()
    {
        var result = await _mediator.Send(new GetAllRequest());
        // Copies the handler's sequence into a list so it is enumerated once, here, before the
        // response is serialised.
        return result.ToList();
    }
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.CustomPropertySetCreateUpdate)]
    public async Task<CustomPropertySetDto> AddOrUpdateCustomPropertySet([FromBody]CustomPropertySetDto customPropertySet)
    {
        return await _mediator.Send(new AddUpdateCommand(customPropertySet));
    }
    /// <summary>
    /// A literal segment outranks a parameter in routing, so CanDelete/5 reaches this action rather
    /// than the id route. Asking only needs the read permission, not the delete one.
    /// </summary>
    [HttpGet]
    [Route("CanDelete/{customPropertySetId}")]
    [HasPermission(AuthPPermissions.CustomPropertySetRead)]
    public async Task<bool> CanDeleteCustomPropertySet(int customPropertySetId)
    {
        return await _mediator.Send(new CanDeleteCustomPropertySetRequest(customPropertySetId));
    }
    /// <summary>
    /// The id is an integer, so a non-numeric path segment fails model binding, and ApiController
    /// answers with a 400 before the action runs.
    /// </summary>
    [HttpDelete]
    [Route("{customPropertySetId}")]
    [HasPermission(AuthPPermissions.CustomPropertySetDelete)]
    public async Task<bool> DeleteCustomPropertySet(int customPropertySetId)
    {
        return await _mediator.Send(new DeleteCommand(customPropertySetId));
    }
}

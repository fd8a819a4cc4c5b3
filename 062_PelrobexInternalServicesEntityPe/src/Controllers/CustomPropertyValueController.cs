/*
 * Exposes custom property values under entity-api/CustomPropertyValue: reading every value for one
 * web user, and saving a single value. Each action sits behind its own permission and hands a
 * request or command to MediatR, whose handler produces the result.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class CustomPropertyValueController : ControllerBase
{
    private readonly IMediator _mediator;
    public CustomPropertyValueController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [Route("GetCustomPropertyValuesByWebUser/{webUserId}")]
    [HasPermission(AuthPPermissions.CustomPropertyValueRead)]
    public async Task<IEnumerable<CustomPropertyValueDto>> GetCustomPropertyValuesByWebUser(string webUserId)
    {
        return await _mediator.Send(new GetPropertyValuesByWebUserRequest(webUserId));
    }
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.CustomPropertyValueCreateUpdate)]
    public async Task<CustomPropertyValueDto> UpdateCustomPropertyValue([FromBody]CustomPropertyValueDto customPropertyValue)
    {
        return await _mediator.Send(new UpdatePropertyValueCommand(customPropertyValue));
    }
}

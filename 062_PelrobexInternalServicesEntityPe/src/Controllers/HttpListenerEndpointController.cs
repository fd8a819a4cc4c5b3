/*
 * Exposes HTTP actions for HTTP listener endpoints under entity-api/HttpListenerEndpoint, each
 * wrapping its input in a request or command object and handing it to MediatR, whose handlers do
 * the work. The controller keeps no state beyond the injected mediator, so the actions are
 * independent and can be called in any order. Reads, create/update and delete each carry their own
 * permission attribute.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class HttpListenerEndpointController : ControllerBase
{
    private readonly IMediator _mediator;

    public HttpListenerEndpointController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.HttpListenerEndpointRead)]
    public async Task<IEnumerable<HttpListenerEndpointDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }

    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.HttpListenerEndpointCreateUpdate)]
    public async Task<HttpListenerEndpointDto> AddOrUpdate(HttpListenerEndpointDto endpoint)
    {
        // The endpoint DTO is bound from the JSON body, and one command covers both insert and
        // update; the DTO the handler returns goes back to the caller.
        return await _mediator.Send(new AddUpdateCommand(endpoint));
    }

    [HttpDelete]
    [Route("{httpListenerEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerEndpointDelete)]
    public async Task<bool> Delete(string httpListenerEndpointId)
    {
        return await _mediator.Send(new DeleteCommand(httpListenerEndpointId));
    }

    /// <summary>
    /// Both route forms reach the same handler, but only the longer one supplies an endpoint id
    /// from the path.
    /// </summary>
    [HttpGet]
    [Route("GetCustomPropertySets")]
    [Route("GetCustomPropertySets/{httpListenerEndpointId}")]
    [HasPermission(AuthPPermissions.HttpListenerEndpointRead)]
    public async Task<IEnumerable<CustomPropertySetDto>> GetCustomPropertySets(string httpListenerEndpointId)
    {
        return await _mediator.Send(new GetCustomPropertySetsForEndpointRequest(httpListenerEndpointId));
    }

    /// <summary>
    /// The route check is a POST so that its DTO can arrive as a JSON body, yet it is gated by the
    /// read permission rather than create/update.
    /// </summary>
    [HttpPost]
    [Route("IsUniqueRoute")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.HttpListenerEndpointRead)]
    public async Task<bool> IsUniqueRoute(IsUniqueRouteDto isUniqueRouteDto)
    {
        return await _mediator.Send(new IsRouteUniqueRequest(isUniqueRouteDto));
    }
}

using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Repository.WebserviceLookup;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
///     Controller class for webservice lookups
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class WebserviceLookupController : ControllerBase
{
    /// <summary>
    /// Each action forwards to a lookup-specific request type through the mediator.
    /// </summary>
    private readonly IMediator _mediator;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="mediator"></param>
    public WebserviceLookupController(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    ///     Gets all webservice definitions
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [HasPermission(AuthPPermissions.WebserviceLookupRead)]
    public async Task<IEnumerable<WebserviceLookupDto>> Get()
    {
        // The permission check happens before this call, so unauthorised callers never reach the
        // handler.
        return await _mediator.Send(new GetAllWebserviceLookupRequest());
    }

    /// <summary>
    ///     Gets individual webservice lookup
    /// </summary>
    /// <param name="webserviceLookupId"></param>
    /// <returns></returns>
    [HttpGet("{webserviceLookupId}")]
    [HasPermission(AuthPPermissions.WebserviceLookupRead)]
    public async Task<WebserviceLookupDto> GetById(string webserviceLookupId)
    {
        // The id is a string route value, passed through with no parsing.
        return await _mediator.Send(new GetWebserviceLookupByIdRequest(webserviceLookupId));
    }

    /// <summary>
    ///     Adds or updates webservice lookup
    /// </summary>
    /// <param name="webserviceLookup"></param>
    /// <returns></returns>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.WebserviceLookupCreateUpdate)]
    public async Task<WebserviceLookupDto> AddOrUpdate(WebserviceLookupDto webserviceLookup)
    {
        // One route both adds and updates; the handler chooses which.
        return await _mediator.Send(new AddUpdateWebserviceLookupCommand(webserviceLookup));
    }

    /// <summary>
    ///     Deletes individual webservice lookup
    /// </summary>
    /// <param name="webserviceLookupId"></param>
    /// <returns></returns>
    [HttpDelete("{webserviceLookupId}")]
    [HasPermission(AuthPPermissions.WebserviceLookupDelete)]
    public async Task<bool> Delete([FromRoute(Name = "webserviceLookupId")] string webserviceLookupId)
    {
        // The parameter name differs from the route token, so FromRoute maps it; renaming the
        // route token without updating Name would leave the id unbound.
        return await _mediator.Send(new DeleteWebserviceLookupCommand(webserviceLookupId));
    }
}

using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Repository.WebBehaviours;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
///     Controller class for webservice behaviours
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class WebserviceBehaviourController : ControllerBase
{
    /// <summary>
    /// This controller only forwards requests; the handlers hold the behaviour rules.
    /// </summary>
    private readonly IMediator _mediator;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="mediator"></param>
    public WebserviceBehaviourController(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    ///     Gets all webservice behaviours
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [HasPermission(AuthPPermissions.WebserviceBehaviourRead)]
    public async Task<IEnumerable<WebBehaviourDto>> Get()
    {
        // Reading needs only WebBehaviourView; add, update and delete each need their own
        // permission.
        return await _mediator.Send(new GetAllWebBehaviourRequest());
    }

    /// <summary>
    ///     Gets individual webservice behaviour
    /// </summary>
    /// <param name="webBehaviourId"></param>
    /// <returns></returns>
    [HttpGet("{webBehaviourId}")]
    [HasPermission(AuthPPermissions.WebserviceBehaviourRead)]
    public async Task<WebBehaviourDto> GetById(string webBehaviourId)
    {
        // A string id is passed straight through, and the handler decides what an unknown id
        // returns.
        return await _mediator.Send(new GetByIdWebBehaviourRequest(webBehaviourId));
    }

    /// <summary>
    ///     Adds or updates webservice behaviour
    /// </summary>
    /// <param name="webBehaviour"></param>
    /// <returns></returns>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.WebserviceBehaviourCreateUpdate)]
    public async Task<WebBehaviourDto> AddOrUpdate(WebBehaviourDto webBehaviour)
    {
        // The same endpoint adds or updates; the handler decides which from the posted record.
        return await _mediator.Send(new AddUpdateWebBehaviourCommand(webBehaviour));
    }

    /// <summary>
    ///     Deletes individual webservice behaviour
    /// </summary>
    /// <param name="webBehaviourId"></param>
    /// <returns></returns>
    [HttpDelete("{webBehaviourId}")]
    [HasPermission(AuthPPermissions.WebserviceBehaviourDelete)]
    public async Task<bool> Delete(string webBehaviourId)
    {
        // The handler's boolean is returned directly as the response body.
        return await _mediator.Send(new DeleteWebBehaviourCommand(webBehaviourId));
    }
}

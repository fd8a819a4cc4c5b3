/*
 * Serves file event records under entity-api/FileEvent: listing, fetching one by string id, saving
 * and deleting. Each action sits behind the matching read, create-update or delete permission and
 * returns the result of a MediatR request as it is.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.FileEvents;
using Pelrobex.Data.Repository.FileEvents;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class FileEventController : ControllerBase
{
    private readonly IMediator _mediator;
    public FileEventController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.FileEventRead)]
    public async Task<IEnumerable<FileEventsDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    [HttpGet]
    [Route("{fileEventId}")]
    [HasPermission(AuthPPermissions.FileEventRead)]
    public async Task<FileEventsDto> GetById(string fileEventId)
    {
        return await _mediator.Send(new GetByIdRequest(fileEventId));
    }
    /// <summary>
    /// The POST serves both adding and updating. Which one happens is left to the AddUpdateCommand
    /// handler, and the record it returns is the response body.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FileEventCreateUpdate)]
    public async Task<FileEventsDto> AddOrUpdate([FromBody]FileEventsDto fileEvent)
    {
        return await _mediator.Send(new AddUpdateCommand(fileEvent));
    }
    [HttpDelete]
    [Route("{fileEventId}")]
    [HasPermission(AuthPPermissions.FileEventDelete)]
    public async Task<bool> Delete(string fileEventId)
    {
        return await _mediator.Send(new DeleteCommand(fileEventId));
    }
}

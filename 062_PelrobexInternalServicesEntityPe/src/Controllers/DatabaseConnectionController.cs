/*
 * Serves database connection records under entity-api/DatabaseConnection: a full list, a reduced
 * summary list, lookup by string id, save and delete. Each action sits behind a permission and
 * passes its request to MediatR. Both list actions send the same request, and the summary action
 * trims each record only after the handler returns.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Repository.DbConnection;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class DatabaseConnectionController : ControllerBase
{
    private readonly IMediator _mediator;
    public DatabaseConnectionController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.DatabaseConnectionRead)]
    public async Task<IEnumerable<DbConnectionDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    /// <summary>
    /// Every connection's id and description, without its connection string: the pickers that refer to a
    /// managed connection by its id.
    /// </summary>
    [HttpGet]
    [Route("summaries")]
    [HasPermission(AuthPPermissions.DatabaseConnectionRead)]
    public async Task<IEnumerable<DbConnectionDto>> GetSummaries()
    {
        // The literal summaries route outranks {dataServerId}, so a GET for
        // entity-api/DatabaseConnection/summaries lands here rather than in GetById.
        var result = await _mediator.Send(new GetAllRequest());
        // Builds fresh DTOs, so every other property keeps its default: a record with Id "7" and
        // Description "Main" comes back with just those two values. ToList runs the projection
        // once, now.
        return result.Select(c => new DbConnectionDto { Id = c.Id, Description = c.Description }).ToList();
    }
    [HttpGet]
    [Route("{dataServerId}")]
    [HasPermission(AuthPPermissions.DatabaseConnectionRead)]
    public async Task<DbConnectionDto> GetById(string dataServerId)
    {
        return await _mediator.Send(new GetByIdRequest(dataServerId));
    }
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.DatabaseConnectionCreateUpdate)]
    public async Task<DbConnectionDto> AddOrUpdate([FromBody]DbConnectionDto databaseConnection)
    {
        return await _mediator.Send(new AddUpdateCommand(databaseConnection));
    }
    [HttpDelete]
    [Route("{dataServerId}")]
    [HasPermission(AuthPPermissions.DatabaseConnectionDelete)]
    public async Task<bool> Delete(string dataServerId)
    {
        return await _mediator.Send(new DeleteCommand(dataServerId));
    }
}

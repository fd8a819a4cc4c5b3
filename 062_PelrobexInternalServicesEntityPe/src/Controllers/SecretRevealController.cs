/*
 * Resolves the area/field pair in SecretRevealRegistry, loads the stored entity through the
 * mediator, reads the field (or one keyed entry of it) from the DTO, and returns it as text. An
 * unknown pair, a missing entity or a key with no matching entry gives 404. A successful reveal is
 * logged with the caller's user id.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Pelrobex.InternalServices.EntityPersistence.Secrets;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Repository;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.Utils.Secrets;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
/// Reveals a persisted secret for one of its placeholder fields on demand.
/// <code>GET /entity-api/SecretReveal/{area}/{id}/{field}?key=</code> where <c>area</c> is a registered area
/// (<c>FTP</c>, <c>FileSystem</c>, <c>BasicAuth</c>, ...) and <c>key</c> optionally picks one entry of a
/// header or dictionary field.
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class SecretRevealController(
    MediatR.IMediator mediator,
    IUserProvider userProvider,
    Microsoft.Extensions.Logging.ILogger<SecretRevealController> logger) : ControllerBase
{
    private readonly MediatR.IMediator _mediator = mediator;
    private readonly IUserProvider _userProvider = userProvider;
    private readonly Microsoft.Extensions.Logging.ILogger<SecretRevealController> _logger = logger;

    [HttpGet]
    [Route("{area}/{id}/{field}")]
    [HasPermission(AuthPPermissions.FileSystemRead)]
    public async Task<ActionResult<string>> Reveal(string area, string id, string field, [FromQuery] string? key = null)
    {
        if (!SecretRevealRegistry.TryGet(area, field, out var target) || target is null)
            return NotFound();

        object? dto;
        // Only the load runs inside the SecretDisclosure scope, which is disposed before Read
        // runs.
        using (SecretDisclosure.Begin())
            dto = await target.Load(_mediator, id);
        if (dto is null)
            return NotFound();

        // Read throws InvalidOperationException if the DTO type lacks the registered property.
        var value = target.Read(dto, key);
        // A null value without a key is not a 404; it comes back as an empty string below.
        if (!string.IsNullOrEmpty(key) && value is null)
            return NotFound();

        // The log records the area, id, field, key and user, never the revealed value.
        _logger.LogInformation("Secret revealed: {Area}/{Id}/{Field}/{Key} for user {UserId}",
            target.Area, id, target.Field, key ?? string.Empty, _userProvider.UserId);

        return Ok(value ?? string.Empty);
    }
}

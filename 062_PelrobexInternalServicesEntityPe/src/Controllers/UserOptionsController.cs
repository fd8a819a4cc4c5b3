using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.UserOptions;
using Pelrobex.Data.Repository.UserOptions;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
/// Each action forwards one MediatR request and returns its result unchanged. No user id is taken
/// from the route or body.
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class UserOptionsController : ControllerBase
{
    private readonly MediatR.IMediator _mediator;

    public UserOptionsController(MediatR.IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    /// Gets the current user's UI options.
    /// </summary>
    [HttpGet]
    public async Task<UserOptionsDto> Get()
    {
        return await _mediator.Send(new GetRequest());
    }

    /// <summary>
    /// Adds or replaces the current user's UI options.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    public async Task<UserOptionsDto> AddOrUpdate(UserOptionsDto userOptions)
    {
        return await _mediator.Send(new AddUpdateCommand(userOptions));
    }
}

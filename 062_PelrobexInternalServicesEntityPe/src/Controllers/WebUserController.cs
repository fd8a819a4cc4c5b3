/*
 * Exposes web-user read, create/update and delete endpoints under "entity-api/WebUser". Each
 * action is gated by a HasPermission attribute naming a read, create/update or delete permission.
 * Four of the five actions wrap their input in a request or command object, send it through
 * MediatR and return the handler's result unchanged. The controller holds no state besides the
 * injected mediator.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers
{
    [Route("entity-api/[controller]")]
    [ApiController]
    public class WebUserController : ControllerBase
    {
        private readonly IMediator _mediator;
        public WebUserController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet]
        [HasPermission(AuthPPermissions.WebUserRead)]
        public async Task<IEnumerable<WebUserDto?>> Get()
        {
            return await _mediator.Send(new GetAllRequest());
        }

        [HttpGet]
        [Route("{webUserId}")]
        [HasPermission(AuthPPermissions.WebUserRead)]
        public async Task<WebUserDto?> GetById(string webUserId)
        {
            // The id stays a raw string from the route, so the handler receives exactly what the
            // caller sent.
            return await _mediator.Send(new GetByIdRequest(webUserId));
        }

        [HttpGet]
        [Route("GetNewGuid")]
        [HasPermission(AuthPPermissions.WebUserRead)]
        public async Task<string> GetNewGuid()
        {
            // The GUID is made locally in lowercase without the mediator, and Task.FromResult only
            // wraps it in a completed task.
            return await Task.FromResult(
                Guid.NewGuid().ToString().ToLowerInvariant());
        }

        [HttpPost]
        [Consumes(@"application/json")]
        [HasPermission(AuthPPermissions.WebUserCreateUpdate)]
        public async Task<WebUserDto?> AddOrUpdate(WebUserDto webUser)
        {
            // Adding and updating share this single command, with the web user bound from the JSON
            // request body.
            return await _mediator.Send(new AddUpdateCommand(webUser));
        }

        [HttpDelete]
        [Route("{webUserId}")]
        [HasPermission(AuthPPermissions.WebUserDelete)]
        public async Task<bool> Delete(string webUserId)
        {
            return await _mediator.Send(new DeleteCommand(webUserId));
        }
    }
}

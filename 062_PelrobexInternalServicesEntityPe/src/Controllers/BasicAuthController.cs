/*
 * Exposes basic-auth records over HTTP under entity-api/BasicAuth. Each action checks its own
 * permission and then forwards a request object through MediatR. The handler does the work, and
 * its result is returned as the response body.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Repository.BasicAuth;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class BasicAuthController : ControllerBase
{
	private readonly IMediator _mediator;

	public BasicAuthController(IMediator mediator)
	{
		_mediator = mediator;
	}

	[HttpGet]
	[HasPermission(AuthPPermissions.BasicAuthRead)]
	public async Task<IEnumerable<BasicAuthDto>> Get()
	{
		return await _mediator.Send(new GetAllRequest());
	}

	[HttpGet]
	[Route("{basicAuthId}")]
	[HasPermission(AuthPPermissions.BasicAuthRead)]
	public async Task<BasicAuthDto> GetById(string basicAuthId)
	{
		return await _mediator.Send(new GetBasicAuthByIdRequest(basicAuthId));
	}

	[HttpPost]
	[Consumes("application/json")]
	[HasPermission(AuthPPermissions.BasicAuthCreateUpdate)]
	public async Task<BasicAuthDto> AddOrUpdate(BasicAuthDto basicAuth)
	{
		// One POST serves both create and update; the handler decides which and returns the stored
		// DTO.
		return await _mediator.Send(new AddUpdateCommand(basicAuth));
	}

	[HttpDelete]
	[Route("{basicAuthId}")]
	[HasPermission(AuthPPermissions.BasicAuthDelete)]
	public async Task<bool> Delete(string basicAuthId)
	{
		// The handler's boolean result is returned as the body, not mapped to a status code.
		return await _mediator.Send(new DeleteCommand(basicAuthId));
	}
}

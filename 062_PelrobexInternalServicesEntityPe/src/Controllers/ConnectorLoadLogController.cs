/*
 * Serves the most recent connector load log entries, read through MediatR, to callers holding the
 * set-up read permission.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.ConnectorLoadLog;
using Pelrobex.Data.Repository.ConnectorLoadLog;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class ConnectorLoadLogController : ControllerBase
{
	private readonly IMediator _mediator;

	public ConnectorLoadLogController(IMediator mediator)
	{
		_mediator = mediator;
	}

	[HttpGet]
	[HasPermission(AuthPPermissions.ReadSetUp)]
	public async Task<IEnumerable<ConnectorLoadLogDto>> Get([FromQuery] int lastRecords = 50)
	{
		// When the query omits lastRecords, 50 is used; the value reaches the handler unchanged,
		// with no range check here.
		return await _mediator.Send(new GetLastRecordsRequest { NumberOfRecords = lastRecords });
	}
}

/*
 * Exposes counter records under entity-api/Counters with read, create-or-update and delete
 * actions. Each action is gated by its own permission and handled entirely by the MediatR handler
 * for the request type it sends.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Repository.Counters;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers
{
	[Route("entity-api/[controller]")]
	[ApiController]
	public class CountersController : ControllerBase
	{
		private readonly IMediator _mediator;
		public CountersController(IMediator mediator)
		{
			_mediator = mediator;
		}
		[HttpGet]
		[HasPermission(AuthPPermissions.CountersRead)]
		public async Task<IEnumerable<CounterDto>> Get()
		{
			return await _mediator.Send(new GetAllRequest());
		}

		[HttpGet]
		[Route("{counterId}")]
		[HasPermission(AuthPPermissions.CountersRead)]
		public async Task<CounterDto> GetById(string counterId)
		{
			return await _mediator.Send(new GetCounterByIdRequest(counterId));
		}

		[HttpPost]
		[Consumes("application/json")]
		[HasPermission(AuthPPermissions.CountersCreateUpdate)]
		public async Task<CounterDto> AddOrUpdate(CounterDto counters)
		{
			// The same POST creates or updates; the returned DTO is whatever the handler stored.
			return await _mediator.Send(new AddUpdateCommand(counters));
		}

		[HttpDelete]
		[Route("{counterId}")]
		[HasPermission(AuthPPermissions.CountersDelete)]
		public async Task<bool> Delete(string counterId)
		{
			// The handler's boolean is returned as the body rather than being mapped to a status
			// code.
			return await _mediator.Send(new DeleteCommand(counterId));
		}
	}
}

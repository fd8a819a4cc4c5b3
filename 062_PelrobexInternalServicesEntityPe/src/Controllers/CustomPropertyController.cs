/*
 * Exposes custom properties under entity-api/CustomProperty: listing by set id, and fetching,
 * saving and deleting by integer id. Each action sends a MediatR request under its own permission.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class CustomPropertyController : ControllerBase
{
	private readonly IMediator _mediator;

	public CustomPropertyController(IMediator mediator)
	{
		_mediator = mediator;
	}

	/// <summary>
	/// The set id comes from the segment after GetCustomPropertiesBySetId/, so this route stays
	/// distinct from the bare {customPropertyId} route.
	/// </summary>
	[HttpGet]
	[Route("GetCustomPropertiesBySetId/{customPropertySetId}")]
	[HasPermission(AuthPPermissions.CustomPropertyRead)]
	public async Task<IEnumerable<CustomPropertyDto>> GetCustomPropertiesBySetId(int customPropertySetId)
	{
		try
		{
			return await _mediator.Send(new GetPropertyBySetRequest(customPropertySetId));
		}
		catch (Exception e)
		{
			// Rewraps any failure as a plain Exception whose message is the original's full
			// ToString text, so callers no longer see the original type; the other two try blocks
			// do the same.
			throw new Exception(e.ToString());
		}
	}

	[HttpGet]
	[Route("{customPropertyId}")]
	[HasPermission(AuthPPermissions.CustomPropertyRead)]
	public async Task<CustomPropertyDto> GetCustomPropertiesById(int customPropertyId)
	{
		try
		{
			return await _mediator.Send(new GetPropertyByIdRequest(customPropertyId));
		}
		catch (Exception e)
		{
			throw new Exception(e.ToString());
		}
	}

	[HttpPost]
	[Consumes("application/json")]
	[HasPermission(AuthPPermissions.CustomPropertyCreateUpdate)]
	public async Task<CustomPropertyDto> AddOrUpdateCustomProperty(CustomPropertyDto customProperty)
	{
		try
		{
			return await _mediator.Send(new AddUpdateCommand(customProperty));
		}
		catch (Exception e)
		{
			throw new Exception(e.ToString());
		}
	}

	[HttpDelete]
	[Route("{customPropertyId}")]
	[HasPermission(AuthPPermissions.CustomPropertyDelete)]
	public async Task<bool> DeleteCustomProperty(int customPropertyId)
	{
			// Unlike the other actions, failures here propagate with their original exception
			// type.
			return await _mediator.Send(new DeleteCommand(customPropertyId));
	}
}

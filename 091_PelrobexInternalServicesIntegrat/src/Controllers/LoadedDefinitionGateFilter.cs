/*
 * Action filter that makes gated actions wait for a single-slot semaphore per tenant id and user
 * id. Requests from the same tenant and user therefore run one at a time.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Pelrobex.Data.Repository;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.Integration.Controllers;

public class LoadedDefinitionGateFilter : IAsyncActionFilter
{
	private readonly LoadedDefinitionRequestGate _gate;
	private readonly ITenantProvider _tenantProvider;
	private readonly IUserProvider _userProvider;

	public LoadedDefinitionGateFilter(
		LoadedDefinitionRequestGate gate,
		ITenantProvider tenantProvider,
		IUserProvider userProvider)
	{
		_gate = gate;
		_tenantProvider = tenantProvider;
		_userProvider = userProvider;
	}

	public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
	{
		SemaphoreSlim gate = _gate.For(_tenantProvider.GetTenant().Id, _userProvider.UserId);
		// If the request is aborted while waiting, the wait throws before the try block, so a slot
		// that was never taken is not released.
		await gate.WaitAsync(context.HttpContext.RequestAborted);

		try
		{
			await next();
		}
		finally
		{
			// Runs in finally, so an action that throws still frees the slot.
			gate.Release();
		}
	}
}

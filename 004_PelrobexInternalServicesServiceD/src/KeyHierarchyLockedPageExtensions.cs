using Microsoft.AspNetCore.Builder;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>Registers <see cref="KeyHierarchyLockedMiddleware"/>.</summary>
public static class KeyHierarchyLockedPageExtensions
{
	/// <summary>
	/// Turns HTML requests away with an actionable page while the service's
	/// key hierarchy is locked.
	/// </summary>
	public static IApplicationBuilder UseKeyHierarchyLockedPage(this IApplicationBuilder app)
	{
		// Dependencies are resolved per request, so the status source can be a singleton that
		// InvokeAsync receives on each call.
		return app.UseMiddleware<KeyHierarchyLockedMiddleware>();
	}
}

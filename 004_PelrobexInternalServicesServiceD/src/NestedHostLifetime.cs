using Microsoft.Extensions.Hosting;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// Lifetime for a host that runs inside another host. The outer host owns the
/// console and the shutdown signals; this one holds no lifetime work of its own.
/// </summary>
internal sealed class NestedHostLifetime : IHostLifetime
{
	/// <summary>
	/// Returns at once so StartAsync does not wait for any signal of its own.
	/// </summary>
	public Task WaitForStartAsync(CancellationToken cancellationToken)
	{
		return Task.CompletedTask;
	}

	public Task StopAsync(CancellationToken cancellationToken)
	{
		return Task.CompletedTask;
	}
}

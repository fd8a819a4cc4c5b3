using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.EventLog;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// Configures a <see cref="IHostBuilder"/> that runs inside another host.
/// </summary>
public static class NestedHostBuilderExtensions
{
	/// <summary>
	/// Validates service scopes in development only and never validates on build,
	/// removes the Windows Event Log logging provider, installs a lifetime that
	/// leaves the shutdown signals to the outer host, and ignores exceptions
	/// thrown by background services rather than stopping the host.
	/// </summary>
	public static IHostBuilder UseNestedHostDefaults(this IHostBuilder builder)
	{
		return builder
			.UseDefaultServiceProvider((context, options) =>
			{
				// Scope validation runs in development only; ValidateOnBuild is false, so a
				// registration error shows when the service is first resolved, not when the host
				// is built.
				options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
				options.ValidateOnBuild = false;
			})
			.ConfigureLogging(logging => RemoveEventLogProvider(logging.Services))
			.ConfigureServices(services =>
			{
				// Replaces the default lifetime so this host neither waits for nor hooks console
				// shutdown signals; the outer host stops it.
				services.AddSingleton<IHostLifetime, NestedHostLifetime>();
				services.Configure<HostOptions>(options =>
				{
					// A background service that throws leaves this host running rather than
					// stopping it, and so the outer one too.
					options.BackgroundServiceExceptionBehavior = BackgroundServiceExceptionBehavior.Ignore;
				});
			});
	}

	/// <summary>
	/// Removes every non-keyed registration of the Windows Event Log provider, so
	/// a nested host does not write to the event log; the owning host keeps its own.
	/// </summary>
	private static void RemoveEventLogProvider(IServiceCollection services)
	{
		// The matches are copied first because removing from the collection while enumerating it
		// would throw.
		var eventLogProviders = services
			.Where(IsEventLogProvider)
			.ToArray();

		foreach (var descriptor in eventLogProviders)
		{
			services.Remove(descriptor);
		}
	}

	private static bool IsEventLogProvider(ServiceDescriptor descriptor)
	{
		// Only descriptors registered by type match; one registered by instance or factory has no
		// ImplementationType and stays.
		return descriptor.ServiceType == typeof(ILoggerProvider)
			&& descriptor.IsKeyedService == false
			&& descriptor.ImplementationType == typeof(EventLogLoggerProvider);
	}
}

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Pelrobex.Scheduler
{
	public static class Program
	{
		//the service name must match the name in the installer or it will not work
		private const string SERVICE_NAME = "TalvaTia";

		/// <summary>
		/// Hosts the scheduler as a Windows service; the host drives
		/// PelrobexScheduler.StartAsync and StopAsync.
		/// </summary>
		public static void Main(string[] args)
		{
			// Run blocks until the host stops; UseWindowsService has effect only when the service
			// control manager starts the process.
			Host.CreateDefaultBuilder(args)
				.ConfigureServices(services =>
				{
					services.AddHostedService<PelrobexScheduler>();
				})
				.UseWindowsService(options =>
				{
					options.ServiceName = SERVICE_NAME;
				})
				.Build()
				.Run();
		}
	}
}

using System;
using System.ServiceProcess;

namespace Pelrobex.Utils
{
	/// <summary>
	/// Starts, stops and queries Windows services by service name. An unknown name throws
	/// InvalidOperationException from ServiceController.
	/// </summary>
	public static class WindowsService
	{
		public static bool IsRunning(string serviceName)
		{
			// Windows services only: off Windows the programs run as console processes, not as services
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return false;
			using (ServiceController sc = new ServiceController(serviceName))
			{
				return sc.Status == ServiceControllerStatus.Running;
			}
		}

		public static void ChangeServiceStatus(string serviceName, bool start, bool wait)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				Console.WriteLine($"Windows only: would {(start ? "start" : "stop")} the service {serviceName}.");
				return;
			}
			using (ServiceController sc = new ServiceController(serviceName))
			{
				if (start)
					sc.Start();
				else
					sc.Stop();

				if (wait)
					sc.WaitForStatus(start ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped);
			}
		}

		/// <summary>
		/// A stopped service is only started. The stop always completes before the start.
		/// </summary>
		public static void RestartService(string serviceName, bool wait)
		{
			if (IsRunning(serviceName))
				ChangeServiceStatus(serviceName, false, true);

			ChangeServiceStatus(serviceName, true, wait);
		}
	}
}

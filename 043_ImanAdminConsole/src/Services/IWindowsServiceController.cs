using System.ServiceProcess;

namespace ImanAdminConsole.Services;

/// <summary>
/// PORT seam for the Windows service-control operations the Service-management page performs —
/// status read, busy transitions, dependent-service enumeration.
/// </summary>
public interface IWindowsServiceController
{
   /// <summary>Current status of the service.</summary>
   ServiceControllerStatus GetStatus(string serviceName);

   /// <summary>
   /// Shorthand for a status check against Running.
   /// </summary>
   bool IsRunning(string serviceName);

   /// <summary>
   /// Starts the service when start is true and stops it otherwise; shouldWait makes the call block
   /// until the transition ends.
   /// </summary>
   void ChangeStatus(string serviceName, bool start, bool shouldWait);

   /// <summary>The running services that depend on this one.</summary>
   IReadOnlyList<string> GetRunningDependentServices(string serviceName);
}

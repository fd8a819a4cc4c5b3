/*
 * Wraps Windows service queries and control. Status and dependents are read through
 * ServiceController, while the running check and start/stop are passed to WindowsService. Each
 * call opens and disposes its own controller.
 */
using System.ServiceProcess;

using Pelrobex.Utils;

namespace ImanAdminConsole.Services;

/// <summary>Windows service operations, via <see cref="ServiceController"/> and WindowsService.</summary>
public sealed class WindowsServiceController : IWindowsServiceController
{
    public ServiceControllerStatus GetStatus(string serviceName)
    {
        using var controller = new ServiceController(serviceName);

        return controller.Status;
    }

    public bool IsRunning(string serviceName) => WindowsService.IsRunning(serviceName);

    public void ChangeStatus(string serviceName, bool start, bool shouldWait) =>
        WindowsService.ChangeServiceStatus(serviceName, start, shouldWait);

    public IReadOnlyList<string> GetRunningDependentServices(string serviceName)
    {
        var running = new List<string>();

        using var controller = new ServiceController(serviceName);
        // Only Stopped is excluded, so paused and pending dependents are also listed. Each
        // dependent controller is disposed after it is read.
        foreach (var dependent in controller.DependentServices)
        {
            using (dependent)
            {
                if (dependent.Status != ServiceControllerStatus.Stopped)
                {
                    running.Add(dependent.DisplayName);
                }
            }
        }

        return running;
    }
}

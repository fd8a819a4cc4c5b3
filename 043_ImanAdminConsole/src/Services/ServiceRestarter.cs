using System.ServiceProcess;

using Pelrobex.Utils;
using Pelrobex.Utils.Model;

namespace ImanAdminConsole.Services;

/// <summary>
/// Restarts each service, stopping it first if it is running, then recycles the IIS
/// application pool.
///
/// Per-service errors are captured rather than raised and returned to the caller; the pool
/// is recycled regardless of what happened to the services.
/// </summary>
public sealed class ServiceRestarter
{
    private readonly IWindowsServiceController _serviceController;
    private readonly IIISManager _iisManager;

    public ServiceRestarter(IWindowsServiceController serviceController, IIISManager iisManager)
    {
        _serviceController = serviceController;
        _iisManager = iisManager;
    }

    /// <param name="progress">Reports each service name as it is dealt with; may be null.</param>
    public IReadOnlyList<ServiceRestartFailure> Restart(
        IEnumerable<string> serviceNames, string appPoolId, IProgress<string>? progress)
    {
        var failures = new List<ServiceRestartFailure>();

        // Services are handled in the order given, and one that throws does not stop the ones
        // after it.
        foreach (string serviceName in serviceNames)
        {
            try
            {
                // A service that is not running is only started, so progress is reported once for
                // it and twice for a running one.
                if (_serviceController.IsRunning(serviceName))
                {
                    // Waiting for the stop means the start below is not sent to a service that is
                    // still stopping.
                    _serviceController.ChangeStatus(serviceName, start: false, shouldWait: true);
                    progress?.Report(serviceName);
                }

                // The start is not waited on, so a service may still be starting when the pool is
                // recycled.
                _serviceController.ChangeStatus(serviceName, start: true, shouldWait: false);
                progress?.Report(serviceName);
            }
            catch (Exception error)
            {
                failures.Add(new ServiceRestartFailure(serviceName, error));
            }
        }

        // Outside the try, so a recycle failure propagates to the caller and the captured service
        // failures are not returned.
        _iisManager.RecycleAppPool(appPoolId);

        return failures;
    }
}

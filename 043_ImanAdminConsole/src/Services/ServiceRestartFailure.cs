using System;

namespace ImanAdminConsole.Services
{
    /// <summary>
    /// One service that failed to stop or start during a restart of all services.
    /// </summary>
    public readonly record struct ServiceRestartFailure(string ServiceName, Exception Error);
}

using System.Collections.Concurrent;

namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Tracks per-query CancellationTokenSources by queryId.
/// When cancellation is requested for a query, the matching CTS is cancelled and disposed.
/// </summary>
public class AuditLogQueryCancellationRegistry: IAuditLogQueryCancellationRegistry
{
    private readonly ConcurrentDictionary<Guid, CancellationTokenSource> _sources = new();

    public CancellationToken Register(Guid queryId)
    {
        var cts = new CancellationTokenSource();
        // A second Register with the same id replaces the earlier source, whose token can then no
        // longer be cancelled through this registry.
        _sources[queryId] = cts;
        return cts.Token;
    }

    public bool TryCancel(Guid queryId)
    {
        // Removing first means only one caller cancels and disposes a given source; a repeated
        // call returns false.
        if (_sources.TryRemove(queryId, out var cts))
        {
            cts.Cancel();
            cts.Dispose();
            return true;
        }

        return false;
    }

    public void Remove(Guid queryId)
    {
        // Disposes without cancelling, so the token never reports cancellation.
        if (_sources.TryRemove(queryId, out var cts))
        {
            cts.Dispose();
        }
    }
}

using Pelrobex.Data.Transform;

namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Reads back the most recently processed transform events so that a connecting client can
/// be caught up on what it missed.
/// </summary>
public interface ITransformEventHistoryReader
{
    /// <summary>
    /// Returns up to <paramref name="maxEvents"/> of the most recently processed events no older
    /// than <paramref name="maxAgeDays"/> days, ordered oldest first.
    /// </summary>
    Task<IReadOnlyList<Pelrobex.Data.Transform.TransformEventWorkItem>> ReadRecentEventsAsync(int maxEvents, int maxAgeDays,
        CancellationToken cancellationToken = default);
}

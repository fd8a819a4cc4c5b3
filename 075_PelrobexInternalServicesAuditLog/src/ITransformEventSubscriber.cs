using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Interface for subscribers that receive transform events from the server.
/// Framework-agnostic — no Blazor or Windows dependencies.
/// </summary>
public interface ITransformEventSubscriber
{
    /// <summary>
    /// Gets the integration ID this subscriber is interested in.
    /// </summary>
    string IntegrationId { get; }

    /// <summary>
    /// Called when events are received from the server.
    /// </summary>
    void OnEventsReceived(TransformEventDto[] events);

    /// <summary>
    /// Called when a catch-up request has been fully processed.
    /// </summary>
    void OnCatchUpComplete(long fromSequence, long currentSequence);
}

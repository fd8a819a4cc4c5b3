namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Client interface for connecting to the TransformEventHub.
/// </summary>
public interface ITransformEventClient : IAsyncDisposable
{
    /// <summary>
    /// Subscribes a subscriber to events for the integration it reports through its IntegrationId.
    /// </summary>
    Task SubscribeAsync(ITransformEventSubscriber subscriber);
    Task UnsubscribeAsync(ITransformEventSubscriber subscriber);
    Task RequestMissedEventsAsync(string integrationId, long lastSequence);
}

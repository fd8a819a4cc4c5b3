/*
 * Collects the method-name strings handed to SignalR for the transform event hub, so every call
 * site shares one spelling.
 */
namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Constants for SignalR method names used in TransformEventHub.
/// </summary>
public static class TransformEventSignalRMethods
{
    /// <summary>
    /// SignalR resolves methods by these strings, so a mismatched value surfaces only at runtime,
    /// not at compile time.
    /// </summary>
    public const string JOIN_INTEGRATION = "JoinIntegration";
    public const string UNJOIN_INTEGRATION = "UnJoinIntegration";
    public const string REQUEST_MISSED_EVENTS = "RequestMissedEvents";
    public const string REQUEST_MISSED_EVENTS_FOR_INTEGRATION = "RequestMissedEventsForIntegration";
    public const string RECEIVE_EVENTS = "ReceiveEvents";
    public const string CATCHUP_COMPLETE = "CatchUpComplete";
}

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// SignalR method names for the AuditLog hub.
/// </summary>
public static class AuditLogSignalRMethods {
    /// <summary>
    /// These strings must match the server hub method and event names exactly; a rename on only one
    /// side makes calls fail or events go unseen.
    /// </summary>
    public const string JOIN = "JoinQuery";
    public const string UNJOIN = "UnJoinQuery";
    public const string RECEIVE_RESULTS = "ReceiveResults";
    public const string QUERY_COMPLETE = "QueryComplete";
    public const string QUERY_CANCELLED = "QueryCancelled";
    public const string QUERY_ERROR = "QueryError";
}

using Pelrobex.Data.Model.AuditLogs;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// Interface for audit log query subscribers that receive events from the audit log query service.
/// </summary>
public interface IAuditLogQuerySubscriber
{
    /// <summary>
    /// Gets the unique identifier for this query.
    /// </summary>
    Guid QueryId { get; }

    /// <summary>
    /// Called when a batch of results is received from the audit log query.
    /// </summary>
    /// <param name="results">The audit log results in batch.</param>
    void OnResultsReceived(AuditLogDto[] results);

    /// <summary>
    /// Called when the query has completed successfully.
    /// </summary>
    /// <param name="queryId">The ID of the completed query.</param>
    void OnQueryComplete(Guid queryId);

    /// <summary>
    /// Called when the query has been cancelled.
    /// </summary>
    /// <param name="queryId">The ID of the cancelled query.</param>
    void OnQueryCancelled(Guid queryId);

    /// <summary>
    /// Called when an error occurs during query execution.
    /// </summary>
    /// <param name="queryId">The ID of the query that had an error.</param>
    /// <param name="errorMessage">The error message.</param>
    void OnQueryError(Guid queryId, string errorMessage);
}

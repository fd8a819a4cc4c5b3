using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Pelrobex.InternalServices.AuditLog.Hubs;

namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Background service that processes audit log queries from the queue and streams results via SignalR.
/// </summary>
public class AuditLogQueryHostedService : BackgroundService
{
    private readonly IAuditLogQueryQueue _queryQueue;
    private readonly IAuditLogQueryExecutor _queryExecutor;
    private readonly IHubContext<AuditLogHub> _hubContext;
    private readonly IAuditLogQueryCancellationRegistry _cancellationRegistry;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="AuditLogQueryHostedService"/> class.
    /// </summary>
    public AuditLogQueryHostedService(
        IAuditLogQueryQueue queryQueue,
        IAuditLogQueryExecutor queryExecutor,
        IHubContext<AuditLogHub> hubContext,
        IAuditLogQueryCancellationRegistry cancellationRegistry)
    {
        _queryQueue          = queryQueue          ?? throw new ArgumentNullException(nameof(queryQueue));
        _queryExecutor       = queryExecutor       ?? throw new ArgumentNullException(nameof(queryExecutor));
        _hubContext          = hubContext           ?? throw new ArgumentNullException(nameof(hubContext));
        _cancellationRegistry = cancellationRegistry ?? throw new ArgumentNullException(nameof(cancellationRegistry));
    }

    /// <inheritdoc />
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await ProcessQueueAsync(stoppingToken);
    }

    /// <summary>
    /// Processes query work items from the queue.
    /// </summary>
    private async Task ProcessQueueAsync(CancellationToken stoppingToken)
    {
        // Only stoppingToken ends the loop. A cancel while waiting in DequeueAsync throws outside
        // the try, so it ends ExecuteAsync without notifying any query group.
        while (!stoppingToken.IsCancellationRequested)
        {
            var workItem = await _queryQueue.DequeueAsync(stoppingToken);

            try
            {
                // Catch order matters: the client-cancel filter is checked first. If both tokens
                // are cancelled, clients still get QueryCancelled, and then the loop condition
                // ends the worker.
                await ProcessWorkItemAsync(workItem);
            }
            catch (OperationCanceledException) when (workItem.CancellationToken.IsCancellationRequested)
            {
                // Client requested cancellation — notify clients, don't re-throw
                await SendQueryCancelledAsync(workItem.QueryId);
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
                // Rethrowing ends the worker; the finally still removes the registry entry.
                throw; // Service shutdown — must propagate
            }
            catch (Exception ex)
            {
                // Any other failure, including a cancellation neither token explains, is reported
                // to the group as QueryError, and the worker moves on to the next item.
                await SendQueryErrorAsync(workItem.QueryId, ex.Message);
            }
            finally
            {
                // Runs on every outcome so the query's source is disposed; after a successful
                // TryCancel it finds nothing and does nothing.
                _cancellationRegistry.Remove(workItem.QueryId);
            }
        }
    }

    /// <summary>
    /// Processes a single query work item.
    /// </summary>
    private async Task ProcessWorkItemAsync(AuditLogQueryWorkItem workItem)
    {
        var queryParams = MapToParameters(workItem);
        // Every message for this query goes to the group named by its id string.
        var groupName = workItem.QueryId.ToString();

        // Completion is sent only after the executor returns, i.e. after every batch was sent.
        // Cancellation or an error skips it.
        await _queryExecutor.ExecuteQueryAsync(
            workItem.TenantId,
            queryParams,
            onBatchReceived: async batch =>
            {
                // With the query's token, a client cancel also aborts a send in progress; the
                // resulting OperationCanceledException is handled in the loop.
                await _hubContext.Clients
                    .Group(groupName)
                    .SendAsync("ReceiveResults", batch, workItem.CancellationToken);
            },
            workItem.CancellationToken);
        
        // Send completion notification
        await SendQueryCompleteAsync(workItem.QueryId);
    }

    /// <summary>
    /// Maps a work item to query parameters.
    /// </summary>
    private static Model.AuditLogQueryParameters MapToParameters(AuditLogQueryWorkItem workItem)
    {
        return new Model.AuditLogQueryParameters
        {
            StartDate = workItem.StartDate,
            EndDate = workItem.EndDate,
            ProcessId = workItem.ProcessId,
            SearchTerm = workItem.SearchTerm,
            MaxResults = workItem.MaxResults
        };
    }

    /// <summary>
    /// Sends a query completion notification to all clients in the query group.
    /// </summary>
    private async Task SendQueryCompleteAsync(Guid queryId)
    {
        var groupName = queryId.ToString();
        // Sent without the query token, so a cancel requested after the last batch does not
        // suppress completion.
        await _hubContext.Clients.Group(groupName).SendAsync("QueryComplete", queryId);
    }

    /// <summary>
    /// Sends a query cancelled notification to all clients in the query group.
    /// </summary>
    private async Task SendQueryCancelledAsync(Guid queryId)
    {
        var groupName = queryId.ToString();
        await _hubContext.Clients.Group(groupName).SendAsync("QueryCancelled", queryId);
    }

    /// <summary>
    /// Sends a query error notification to all clients in the query group.
    /// </summary>
    private async Task SendQueryErrorAsync(Guid queryId, string errorMessage)
    {
        var groupName = queryId.ToString();
        await _hubContext.Clients.Group(groupName).SendAsync("QueryError", queryId, errorMessage);
    }
}

/*
 * Keeps a live list of error entries for one job at a time, pushed over a SignalR connection to
 * the log service. The hub handler feeds AddEntry, which filters and stores each entry and then
 * awaits the registered listener so a view can refresh. DetailEntries and SummaryEntries split
 * that list by log type. SetListener comes first: it installs the callback and starts the
 * connection, and no entry is kept while no listener is set. ListenToIntegration leaves the
 * previous job group, clears the list and joins the new group, while ClearListener and
 * DisposeAsync leave it; connection and hub failures become Error entries rather than exceptions.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public partial class JobViewerManager : IJobViewerManager
{
    private readonly HubConnection _hubConnection;

    private readonly IServerTimeProvider _serverTimeProvider;

    /// <summary>The per-record entries of the job; every other kind is a summary entry.</summary>
    public ICollection<ErrorEntry> DetailEntries => _errorEntries.Where(e => e.LogType == LogEntryType.Detail).ToList();

    /// <summary>
    /// Each access builds a fresh list, so callers get a snapshot rather than the live store.
    /// </summary>
    public ICollection<ErrorEntry> SummaryEntries => _errorEntries.Where(e => e.LogType != LogEntryType.Detail).ToList();

    public string CurrentIntegrationId => _currentJobId;

    /// <summary>
    /// Read and changed by AddEntry, ClearEntries and both entry views; it holds only the current
    /// job's entries, since switching jobs clears it.
    /// </summary>
    List<ErrorEntry> _errorEntries;

    /// <summary>
    /// Set only after a JoinJob call returns and reset to null after leaving, so null means no
    /// group is joined.
    /// </summary>
    string _currentJobId;

    private Func<Task>? _entriesChangedListener;

    /// <summary>Hub method by which the log service pushes each error entry of a joined job.</summary>
    private const string RECEIVE_ERROR_ENTRIES = "ReceiveErrorEntries";

    public JobViewerManager(IHubConnectionBuilderFactory hubConnectionBuilderFactory, IHttpClientFactory httpClientFactory,
        IUrlProvider urlProvider, IServerTimeProvider serverTimeProvider)
    {
        _serverTimeProvider = serverTimeProvider;
        _errorEntries = new List<ErrorEntry>();
        _hubConnection = hubConnectionBuilderFactory.CreateLogServiceConnection(httpClientFactory, urlProvider);
        // Pushed entries go through the same filtering in AddEntry as locally created error
        // entries.
        _hubConnection.On<ErrorEntry>(RECEIVE_ERROR_ENTRIES, AddEntry);
    }

    public async Task AddEntry(ErrorEntry entry)
    {
        // An entry is kept only while a listener is set, and a Detail entry with a blank reason is
        // dropped. For example, a Detail entry with reason " " is ignored, but an Error entry with
        // an empty reason is stored.
        if (entry is not null && _entriesChangedListener != null && !(string.IsNullOrWhiteSpace(entry?.ErrorReason) && entry.LogType == LogEntryType.Detail))
        {
            _errorEntries.Add(entry);
            await NotifyStateChanged();
        }
    }

    public async Task ClearEntries()
    {
        _errorEntries?.Clear();
        await NotifyStateChanged();
    }

    private async Task NotifyStateChanged()
    {
        if (_entriesChangedListener != null)
        {
            await _entriesChangedListener();
        }
    }

    public async Task SetListener(Func<Task> listener)
    {
        _entriesChangedListener = listener;
        // The listener is set before starting, so a start failure reaches it as an error entry
        // instead of being discarded by AddEntry.
        await StartConnectionAsync();
    }

    private async Task StartConnectionAsync()
    {
        try
        {
            System.Console.WriteLine("Starting SignalR connection..." + _hubConnection.State.ToString());
            // StartAsync runs only from the Disconnected state, so starting is skipped while
            // Connecting, Connected or Reconnecting.
            if (_hubConnection.State == HubConnectionState.Disconnected)
            {
                await _hubConnection.StartAsync();
            }
        }
        catch (Exception ex)
        {
            var errorEntry = CreateSignalRErrorEntry($"Failed to start SignalR connection: {ex.Message}", null);
            await AddEntry(errorEntry);
        }
    }

    public async Task ListenToIntegration(string integrationId)
    {
        try
        {
            System.Console.WriteLine($"Attempting to listen to integration: {integrationId}");
            System.Console.WriteLine($"Current hub state: {_hubConnection.State}");
            
            // Selecting the same job again returns before clearing, so its entries stay. When
            // nothing is joined, a null id also returns here.
            if (_currentJobId == integrationId)
            {
                System.Console.WriteLine($"Already listening to integration: {integrationId}");
                return;
            }

            if (_currentJobId != null)
            {
                System.Console.WriteLine($"Unsubscribing from previous integration: {_currentJobId}");
                await UnlistenFromIntegrationAsync(_currentJobId);
            }
            
            // This notifies the listener, so the view empties even if the join below fails.
            await ClearEntries();

            if (_hubConnection.State == HubConnectionState.Connected)
            {
                System.Console.WriteLine($"Hub is connected, joining group for integration: {integrationId}");
                await _hubConnection.InvokeAsync("JoinJob", new
                {
                    jobid = integrationId
                });
                _currentJobId = integrationId;
                System.Console.WriteLine($"Successfully joined group for integration: {integrationId}");
            }
            else
            {
                System.Console.WriteLine("Hub is not connected, attempting to start connection");
                // In the Connecting or Reconnecting state no start is attempted, and the join runs
                // only if the state already reads Connected. Otherwise the call only logs,
                // _currentJobId stays null, and a later call tries again.
                if (_hubConnection.State == HubConnectionState.Disconnected)
                {
                    await _hubConnection.StartAsync();
                }
                if (_hubConnection.State == HubConnectionState.Connected)
                {
                    System.Console.WriteLine($"Connection established, joining group");
                    await _hubConnection.InvokeAsync("JoinJob", new
                    {
                        jobid = integrationId
                    });
                    _currentJobId = integrationId;
                    System.Console.WriteLine($"Successfully joined group for integration: {integrationId}");
                }
                else
                {
                    System.Console.WriteLine($"Failed to establish connection. Current state: {_hubConnection.State}");
                }
            }
        }
        catch (Exception ex)
        {
            var errorEntry = CreateSignalRErrorEntry($"Error in ListenToIntegration: {ex.Message}", integrationId);
            // Clearing first leaves the failure as the only entry shown.
            await ClearEntries();
            await AddEntry(errorEntry);
        }
    }

    private async Task UnlistenFromIntegrationAsync(string jobId)
    {
        try
        {
            // When the hub is not connected, no UnJoinJob is sent, yet the id is still reset. If
            // an exception is thrown, the id stays set.
            if (_hubConnection.State == HubConnectionState.Connected)
            {
                await _hubConnection.InvokeAsync("UnJoinJob", new
                {
                    jobid = jobId
                });
            }
            _currentJobId = null;
        }
        catch (Exception ex)
        {
            var errorEntry = CreateSignalRErrorEntry($"Failed to unsubscribe from group: {ex.Message}", jobId);
            await AddEntry(errorEntry);
        }
    }

    /// <summary>Drops the listener and leaves the job being watched.</summary>
    public async Task ClearListener()
    {
        // The listener is cleared before leaving the group, so any error raised while leaving is
        // dropped by AddEntry rather than shown.
        _entriesChangedListener = null;
        if (_currentJobId != null)
        {
            await UnlistenFromIntegrationAsync(_currentJobId);
        }
    }

    private ErrorEntry CreateSignalRErrorEntry(string message, string? integrationId)
    {
        // Entries without a job id get an empty ProcessId, and their time comes from the server
        // time provider.
        return new ErrorEntry
        {
            LogType = LogEntryType.Error,
            ErrorReason = message,
            Source = "SignalR",
            ProcessId = integrationId ?? string.Empty,
            ProcessDate = _serverTimeProvider.Now
        };
    }

    /// <summary>
    /// Leaves the joined group while the connection can still carry the call, then disposes the
    /// connection.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_currentJobId != null)
        {
            await UnlistenFromIntegrationAsync(_currentJobId);
        }
        
        if (_hubConnection != null)
        {
            await _hubConnection.DisposeAsync();
        }
    }
}

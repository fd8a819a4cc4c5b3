using System.Collections.Generic;
using Pelrobex.Log.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public interface IJobViewerManager
{
    /// <summary>
    /// Nullable. ClearListener may reset it to null.
    /// </summary>
    string? CurrentIntegrationId { get; }

    /// <summary>
    /// Registers the single integration's callback, replacing any previously registered one, and starts receiving
    /// entries for <see cref="CurrentIntegrationId"/>. A single listener suffices as selection is single-valued
    /// </summary>
    /// <param name="listener">The asynchronous callback (OnEntryReceived)</param>
    Task SetListener(Func<Task> listener);

    /// <summary>
    /// Clears the registered listener, and if the removed listener is the currently active one
    /// also clears CurrentIntegrationId. Used on selection clear and on instance disposal so a
    /// torn-down scheduler cannot leave a dangling delegate open
    /// </summary>
    Task ClearListener();

    /// <summary>
    /// Both collections are exposed as mutable. AddEntry is the route that applies the batch limit.
    /// </summary>
    ICollection<ErrorEntry> DetailEntries { get; }
    ICollection<ErrorEntry> SummaryEntries { get; }
    Task ListenToIntegration(string integrationId);

    /// <summary>
    /// Async, so callers must await it before reading the entry collections again.
    /// </summary>
    Task ClearEntries();

    /// <summary>
    /// Adds an error entry to the manager, clears oldest entries upon batch size limit reached, and sends update request to the UI
    /// </summary>
    /// <param name="entry">ErrorEntry to be added</param>
    Task AddEntry(ErrorEntry entry);
}

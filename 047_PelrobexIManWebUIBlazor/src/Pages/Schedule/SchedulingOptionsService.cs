using Pelrobex.Data.Model.SchedulingOptions;
using Pelrobex.IManWebUI.Blazor.Data;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

/// <summary>
/// Service that loads and caches scheduling options from the server.
/// </summary>
public class SchedulingOptionsService : ISchedulingOptionsService
{
    private readonly SchedulingOptionsDataManager _dataManager;
    private bool _isSchedulingPaused;
    private string? _activeGrid;

    /// <summary>
    /// Gets a value indicating whether scheduling is paused.
    /// </summary>
    public bool IsSchedulingPaused => _isSchedulingPaused;

    /// <summary>
    /// Gets the active grid name.
    /// </summary>
    public string? ActiveGrid => _activeGrid;

    private Task? _loadTask;

    public SchedulingOptionsService(SchedulingOptionsDataManager dataManager)
    {
        _dataManager = dataManager;
    }

    /// <summary>
    /// The options are loaded once; every scheduler awaits the same load.
    /// </summary>
    public Task LoadSchedulingOptionsAsync()
    {
        return _loadTask ??= LoadOptionsAsync();
    }

    /// <summary>
    /// Loads scheduling options from the server and caches the results.
    /// </summary>
    private async Task LoadOptionsAsync()
    {
        // Exceptions are caught here, so callers never see a load failure.
        try
        {
            SchedulingOptionsDto? options = await _dataManager.ReadAsync(null);

            // A null response from the server reads as not paused with no active grid.
            _isSchedulingPaused = options?.PauseSchedules ?? false;
            _activeGrid = options?.ActiveGrid;
        }
        catch (Exception ex)
        {
            // Fall back to defaults
            Console.WriteLine($"Failed to load scheduling options: {ex.Message}");
            // Any load failure resets both cached values to these defaults, so a stale pause flag
            // or grid never survives a failed refresh.
            _isSchedulingPaused = false;
            _activeGrid = null;
        }
    }
}

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

/// <summary>
/// Fetches the shared scheduling options from the server and holds them for every scheduler instance to read.
/// </summary>
public interface ISchedulingOptionsService
{
    /// <summary>
    /// The loaded ini.options EmergencyPauseSchedule value
    /// </summary>
    bool IsSchedulingPaused { get; }

    /// <summary>
    /// The ini.options ActiveGrid - either an empty string or a binary string
    /// </summary>
    string ActiveGrid { get; }

    /// <summary>
    /// Ensures the options are loaded. Safe to await from any number of scheduler instances
    /// </summary>
    Task LoadSchedulingOptionsAsync();
}

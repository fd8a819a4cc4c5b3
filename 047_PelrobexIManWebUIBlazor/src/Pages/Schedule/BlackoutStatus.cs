using Pelrobex.Data.Model.Schedules;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

/// <summary>
/// Represents the blackout status of a single job (schedule) at a given moment.
/// </summary>
public readonly struct BlackoutStatus
{
    /// <summary>
    /// Gets a value indicating whether the evaluation moment falls inside an active blackout window.
    /// </summary>
    public bool InBlackout { get; }

    /// <summary>
    /// Gets a value indicating whether the entire current week is blacked out.
    /// </summary>
    public bool AllWeekDark { get; }

    /// <summary>
    /// Gets the end time of the active blackout window.
    /// </summary>
    public DateTime EndTime { get; }

    /// <summary>
    /// These fields are never assigned here, so every instance keeps false, false and default
    /// DateTime.
    /// </summary>
    private readonly bool _anyBlackout;
    private readonly bool _allWeekDark;
    private readonly DateTime _nextChange;
}

using System;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

/// <summary>
/// The scheduler's blackout window as the schedule page shows it: whether the weekly active-times grid
/// (672 fifteen-minute cells from Monday 00:00, '1' active, '0' blacked out) blacks out "now", and until when.
/// </summary>
public static class SchedulerBlackoutBanner
{
    public readonly record struct BlackoutStatus(bool InBlackout, DateTime? Until);

    /// <summary>
    /// The status at a time. An empty, malformed or all-active grid never blacks out.
    /// </summary>
    public static BlackoutStatus StatusAt(string activeGrid, DateTime now)
    {
        if (string.IsNullOrEmpty(activeGrid) || activeGrid.Length != SchedulerActiveGrid.TOTAL_CELLS || activeGrid.IndexOf('0') < 0)
        {
            return new BlackoutStatus(false, null);
        }

        int day = ((int)now.DayOfWeek + 6) % SchedulerActiveGrid.DAYS;
        int cell = day * SchedulerActiveGrid.SLOTS_PER_DAY + (int)(now.TimeOfDay.TotalMinutes / SchedulerActiveGrid.MINUTES_PER_SLOT);
        if (activeGrid[cell] != '0')
        {
            return new BlackoutStatus(false, null);
        }

        // The blackout lasts until the next active cell, walking round the week.
        var cellStart = now.Date.AddMinutes((int)(now.TimeOfDay.TotalMinutes / SchedulerActiveGrid.MINUTES_PER_SLOT) * SchedulerActiveGrid.MINUTES_PER_SLOT);
        for (int step = 1; step < SchedulerActiveGrid.TOTAL_CELLS; step++)
        {
            if (activeGrid[(cell + step) % SchedulerActiveGrid.TOTAL_CELLS] == '1')
            {
                return new BlackoutStatus(true, cellStart.AddMinutes(step * SchedulerActiveGrid.MINUTES_PER_SLOT));
            }
        }
        return new BlackoutStatus(true, null);
    }

    /// <summary>The banner text, or null when no banner is shown.</summary>
    public static string FormatMessage(BlackoutStatus status, DateTime now)
    {
        if (!status.InBlackout)
        {
            return null;
        }
        if (status.Until is not { } until)
        {
            return "Scheduled runs are paused: the scheduler's active times black out the whole week.";
        }
        string when = until.Date == now.Date ? until.ToString("HH:mm") : until.ToString("ddd HH:mm");
        return $"Scheduled runs are paused by the blackout window until {when}.";
    }
}

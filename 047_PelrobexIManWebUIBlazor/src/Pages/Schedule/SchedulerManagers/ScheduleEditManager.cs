using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

/// <summary>
/// Holds the schedule being edited and the repeat-frequency choices.
/// </summary>
public class ScheduleEditManager : IScheduleEditManager
{
    private readonly IServerTimeProvider _serverTimeProvider;
    private Pelrobex.Data.Model.Schedules.SchedulesDto _schedule;

    /// <summary>
    /// The setter stores the given object without copying, so edits elsewhere show up here too.
    /// </summary>
    public Pelrobex.Data.Model.Schedules.SchedulesDto Schedule
    {
        get => _schedule;
        set => _schedule = value;
    }

    /// <summary>
    /// Available repeat frequency options for the schedule.
    /// </summary>
    public IEnumerable<EnumOption<JobScheduleFrequency>> FrequencyOptions { get; }
}

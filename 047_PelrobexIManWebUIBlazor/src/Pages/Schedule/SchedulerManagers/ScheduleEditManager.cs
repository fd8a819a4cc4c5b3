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

    public ScheduleEditManager(IServerTimeProvider serverTimeProvider)
    {
        _serverTimeProvider = serverTimeProvider;
        FrequencyOptions = EnumFormatHelper.GetEnumOptions<JobScheduleFrequency>();
    }

    /// <summary>
    /// A new schedule runs daily from now (server time) for ten years, as the repository's own new schedules do.
    /// </summary>
    public void InitializeSchedule()
    {
        var now = _serverTimeProvider.Now;
        _schedule = new Pelrobex.Data.Model.Schedules.SchedulesDto
        {
            Frequency = JobScheduleFrequency.Daily,
            DayInterval = 1,
            StartDate = now,
            EndDate = now.AddYears(10),
            LastEdit = now,
            Description = string.Empty,
            LogonUser = string.Empty,
            Password = string.Empty
        };
    }

    /// <summary>A null date leaves the schedule's date as it is.</summary>
    public void UpdateStartDate(DateTime? date)
    {
        if (_schedule != null && date.HasValue)
        {
            _schedule.StartDate = date.Value;
        }
    }

    public void UpdateEndDate(DateTime? date)
    {
        if (_schedule != null && date.HasValue)
        {
            _schedule.EndDate = date.Value;
        }
    }

    public void UpdateFrequency(JobScheduleFrequency newFrequency)
    {
        if (_schedule != null)
        {
            _schedule.Frequency = newFrequency;
        }
    }
}

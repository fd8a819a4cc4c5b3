/*
 * Holds the schedule being edited and its frequency options, with updates for the dates (null
 * allowed), frequency and initialisation.
 */
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public interface IScheduleEditManager
{
    SchedulesDto Schedule { get; set; }

    IEnumerable<EnumOption<JobScheduleFrequency>> FrequencyOptions { get; }

    void UpdateStartDate(DateTime? date);

    void UpdateEndDate(DateTime? date);

    void UpdateFrequency(JobScheduleFrequency newFrequency);

    void InitializeSchedule();
}

/*
 * Blazor form routed at /schedule-edit that edits the schedule held by the injected edit manager.
 * It reads its frequency choices and current schedule from that manager. On save it hands the
 * manager's schedule to the parent's OnSave callback; on cancel it signals OnCancel.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

[Route("/schedule-edit")]
public partial class ScheduleEditForm : ComponentBase
{
    [Inject]
    private IScheduleEditManager ScheduleEditManager { get; set; } = null!;

    [Parameter]
    public SchedulesDto? ScheduleDto { get; set; } = null!;

    [Parameter] 
    public EventCallback<SchedulesDto> OnSave { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }

    /// <summary>
    /// Read through on every access, so it always shows the manager's current list.
    /// </summary>
    private IEnumerable<EnumOption<JobScheduleFrequency>> FrequencyOptions => ScheduleEditManager.FrequencyOptions;

    private DateTime? StartTimeValue { get; set; }
    private DateTime? EndTimeValue { get; set; }
    private DateTime? StartDateValue { get; set; }
    private DateTime? EndDateValue { get; set; }

    private SchedulesDto CurrentSchedule => ScheduleEditManager.Schedule;

    private async Task HandleCancel() 
    {
        if (OnCancel.HasDelegate)
        {
            await OnCancel.InvokeAsync();
        }
    }

    private async Task HandleSave() 
    {
        // With no schedule in the manager, saving does nothing and OnSave is not raised.
        if (ScheduleEditManager.Schedule != null)
        {
            await OnSave.InvokeAsync(ScheduleEditManager.Schedule);
        }
    }
}

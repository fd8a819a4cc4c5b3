/*
 * Code-behind for a Blazor page at /manage-schedules where a user picks an integration, views its
 * schedules, adds, edits or deletes them, toggles the integration's pause flag and starts an
 * immediate run. Selecting an integration stores its id and item, points the job viewer listener
 * and the schedule data manager at it, and loads CurrentSchedules. Save and delete reload the list
 * with SelectedIntegrationId, so they depend on that earlier selection. Handlers catch exceptions
 * and write them to the console, and most of them call StateHasChanged so the view re-renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

[Route("/manage-schedules")]
public partial class ManageSchedules : IAsyncDisposable
{
    [Inject] private IntegrationEssenceDataManager IntegrationEssenceDataManager { get; set; }

    [Inject] private SchedulesDataManager SchedulesDataManager { get; set; }

    [Inject] private IJobViewerManager JobViewerManager { get; set; }

    [Inject] private ISchedulingOptionsService SchedulingOptionsService { get; set; }

    [Inject] private IServerTimeProvider ServerTimeProvider { get; set; }

    private string SelectedIntegrationId { get; set; }
    private IntegrationEssenceDto SelectedIntegration { get; set; }
    private bool IsPaused { get; set; }
    private bool IsRunNowDisabled { get; set; }

    private bool IsDialogVisible { get; set; }
    private string DialogTitle { get; set; }
    private SchedulesDto CurrentSchedule { get; set; }
    private ScheduleEditForm scheduleEditForm;
    private ConfirmDialog<SchedulesDto> DeleteConfirmDialog;
    private List<SchedulesDto> CurrentSchedules { get; set; }

    // Set by LoadBlackoutBannerAsync.
    private string _blackoutBannerMessage;

    private bool IsSchedulingGloballyPaused => SchedulingOptionsService.IsSchedulingPaused;

    /// <summary>
    /// The banner needs both a computed message and a selected integration, so it stays hidden
    /// until a selection is made.
    /// </summary>
    private bool ShowBlackoutBanner => _blackoutBannerMessage != null && SelectedIntegration != null;

    private bool _checkboxState;

    /// <summary>
    /// Removes the schedule by its id as a string, then reads the list again for the current
    /// integration. If the read does not return a DataResult, the old list is kept, including the
    /// removed entry.
    /// </summary>
    private async Task DeleteSchedule(SchedulesDto schedule)
    {
        try
        {
            await SchedulesDataManager.RemoveAsync(null, schedule.Id.ToString());

            var queryResult = (await SchedulesDataManager.ReadAsync(new DataManagerRequest(), SelectedIntegrationId)) as DataResult;
            if (queryResult is not null)
                CurrentSchedules = (queryResult.Result as IEnumerable<SchedulesDto>)?.ToList() ?? new List<SchedulesDto>();

            StateHasChanged();
        }
        catch (Exception exception)
        {
            Console.WriteLine($"Error deleting schedule: {exception.Message}");
        }
    }

    private async ValueTask NavigateToJobViewerWithFilter(string integration)
    {
        await JobViewerManager.ClearListener();
    }

    /// <summary>
    /// Acts only when the user confirmed and the dialog still holds an item, so a cancel or an
    /// empty dialog does nothing.
    /// </summary>
    private async Task HandleConfirmedDeleteAsync(bool confirmed)
    {
        if (confirmed && DeleteConfirmDialog.Item != null)
        {
            await DeleteSchedule(DeleteConfirmDialog.Item);
        }
    }

    /// <summary>
    /// Options are loaded after InitializeBlackoutStateAsync, and the status is taken from the
    /// active grid at local time. The same now value is passed to both StatusAt and FormatMessage,
    /// so the status and its message describe the same moment.
    /// </summary>
    private async Task LoadBlackoutBannerAsync()
    {
        await InitializeBlackoutStateAsync();
        await SchedulingOptionsService.LoadSchedulingOptionsAsync();
        var now = DateTime.Now;
        var status = SchedulerBlackoutBanner.StatusAt(SchedulingOptionsService.ActiveGrid, now);
        _blackoutBannerMessage = SchedulerBlackoutBanner.FormatMessage(status, now);
    }

    private async Task IntegrationOnChange(ChangeEventArgs<string, IntegrationEssenceDto> args)
    {
        Console.WriteLine("Integration selection changed");

        SelectedIntegrationId = args.Value;
        SelectedIntegration = args.ItemData;
        // With no item data, the checkbox state falls back to false (not paused).
        _checkboxState = SelectedIntegration?.IsPaused ?? false;

        // The listener and the data manager are switched before the read, so the read below and
        // later CRUD calls target the new integration.
        await JobViewerManager.ListenToIntegration(SelectedIntegrationId);
        SchedulesDataManager.SetCurrentIntegration(SelectedIntegrationId);

        var queryResult = (await SchedulesDataManager.ReadAsync(new DataManagerRequest(), SelectedIntegrationId)) as DataResult;
        // A null result clears the list here, unlike save and delete, which keep the previous
        // list.
        if (queryResult is not null)
        {
            CurrentSchedules = (queryResult.Result as IEnumerable<SchedulesDto>)?.ToList() ?? new List<SchedulesDto>();
            Console.WriteLine($"Updated CurrentSchedules with {CurrentSchedules.Count} items");
        }
        else
        {
            CurrentSchedules = new List<SchedulesDto>();
            Console.WriteLine("No schedules found or error occurred");
        }

        StateHasChanged();
    }

    private async Task InvokeRun()
    {
        // Returns without doing anything when no integration is selected.
        if (string.IsNullOrEmpty(SelectedIntegrationId))
            return;

        try
        {
            // The button is disabled and re-rendered before any awaited call, which blocks repeat
            // clicks while the run is in progress.
            IsRunNowDisabled = true;
            StateHasChanged();

            await JobViewerManager.ClearEntries();

            if (!await SchedulesDataManager.RunNowAsync(SelectedIntegrationId))
                Console.WriteLine("Failed to run schedule");

            // After a run that did not throw, the button stays disabled for about five more
            // seconds. The finally block re-enables it on every path.
            await Task.Delay(5000);
        }
        catch (Exception exception)
        {
            Console.WriteLine($"Error running schedule now: {exception.Message}");
        }
        finally
        {
            IsRunNowDisabled = false;
            StateHasChanged();
        }
    }

    private async Task CheckBoxOnChange()
    {
        if (SelectedIntegration != null)
        {
            try
            {
                // Sends the integration's current IsPaused value, keyed by IntegrationId.
                var updateState =
                    new IntegrationScheduleStateDto
                    {
                        IntegrationId = SelectedIntegration.IntegrationId,
                        IsPaused = SelectedIntegration.IsPaused
                    };

                await IntegrationEssenceDataManager.UpdateAsync(new DataManager(), updateState, "IntegrationId");
            }
            catch (Exception)
            {
                // On any failure the local flag is inverted, reverting the value that was just
                // sent.
                SelectedIntegration.IsPaused = !SelectedIntegration.IsPaused;
                StateHasChanged();
            }
        }
    }

    private async Task HandleScheduleSave(SchedulesDto updatedSchedule)
    {
        try
        {
            // An Id of 0 marks a new schedule and is inserted. Any other Id updates the record
            // keyed by "Id".
            if (updatedSchedule.Id == 0)
                await SchedulesDataManager.InsertAsync(null, updatedSchedule);
            else
                await SchedulesDataManager.UpdateAsync(null, updatedSchedule, "Id");

            var queryResult = (await SchedulesDataManager.ReadAsync(new DataManagerRequest(), SelectedIntegrationId)) as DataResult;

            if (queryResult is not null)
            {
                CurrentSchedules = (queryResult.Result as IEnumerable<SchedulesDto>)?.ToList() ?? new List<SchedulesDto>();
            }

            // The dialog closes only after a successful save. If an exception is thrown, it stays
            // open with its current schedule.
            IsDialogVisible = false;
            CurrentSchedule = null;
            StateHasChanged();
        }
        catch (Exception exception)
        {
            Console.WriteLine($"Error saving schedule: {exception.Message}");
        }
    }
}

/*
 * Backs a setup page that loads one scheduling options record, mirrors its three settings and a
 * day-by-time active grid into component state, and writes changes back through the data manager.
 * Toggles and the retention-days input save immediately through SaveInstantAsync, which is given a
 * revert callback that restores the prior value if the save throws. The grid is edited locally and
 * saved only when SaveGridAsync runs, which sends every setting along with the grid. Loading has
 * to run first, because the grid and its dirty check depend on _cells and _loadedGrid, which
 * ApplyLoadedOptions sets.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.SchedulingOptions;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class SchedulingOptionsPage: ComponentBase
{
    private const int DEFAULT_AUDIT_RETAINED_DAYS = 365;
    private static readonly string[] DAY_NAMES;

    [Parameter] public string? pageRoute { get; set; }

    [Parameter] public EventCallback<Exception> OnError { get; set; }

    [Inject] private SchedulingOptionsDataManager SchedulingOptionsDataManager { get; set; }

    private bool PauseSchedules { get; set; }
    private bool AllowRunNowInBlackout { get; set; }
    private int AuditRetainedDays { get; set; }
    private bool IsLoading { get; set; }
    private SchedulingOptionsDto CurrentOptions { get; set; }

    private string? _gridErrorMessage;

    private bool[,] _cells;
    private string? _loadedGrid;
    private MarqueeSelection? _drag;

    /// <summary>
    /// Dirty when the serialized cells differ from the baseline captured at load or at the last
    /// successful grid save. This is false until a grid has been parsed.
    /// </summary>
    private bool GridIsDirty => _cells != null && SchedulerActiveGrid.Serialize(_cells) != _loadedGrid;

    protected override async Task OnInitializedAsync()
    {
        await LoadSchedulingOptionsAsync();
    }

    private async Task OnAllowRunNowInBlackoutToggled(Syncfusion.Blazor.Buttons.ChangeEventArgs<bool> args)
    {
        AllowRunNowInBlackout = args.Checked;
        // The field is set before saving so the page shows the new state right away. The revert
        // flips it back if persisting throws.
        await SaveInstantAsync(BuildInstantOptions(),
            revert: () => AllowRunNowInBlackout = !args.Checked);
    }

    private async Task OnAuditRetainDaysChanged(Syncfusion.Blazor.Inputs.ChangeEventArgs<int> args)
    {
        // Value changes that did not come from user interaction are skipped, so setting the value
        // during load does not trigger a save.
        if (!args.IsInteracted) return;
        // The revert target is the last persisted value. It falls back to 365 when no options have
        // been loaded.
        var previous = CurrentOptions?.AuditRetainedDays ?? DEFAULT_AUDIT_RETAINED_DAYS;
        AuditRetainedDays = args.Value;
        await SaveInstantAsync(BuildInstantOptions(),
            revert: () => AuditRetainedDays = previous);
    }

    private async Task OnPauseSchedulesToggled(Syncfusion.Blazor.Buttons.ChangeEventArgs<bool> args)
    {
        PauseSchedules = args.Checked;
        await SaveInstantAsync(BuildInstantOptions(),
            revert: () => PauseSchedules = !args.Checked);
    }

    private async Task SaveGridAsync()
    {
        // toSave is captured before any await.
        var toSave = SchedulerActiveGrid.Serialize(_cells);
        try
        {
            _gridErrorMessage = null;
            IsLoading = true;
            StateHasChanged();
            // The Id falls back to 1 when no record was loaded.
            var dto = new SchedulingOptionsDto
            {
                Id = CurrentOptions?.Id ?? 1,
                PauseSchedules = PauseSchedules,
                AllowRunNowInBlackout = AllowRunNowInBlackout,
                AuditRetainedDays = AuditRetainedDays,
                ActiveGrid = toSave,
            };
            CurrentOptions = await PersistAsync(dto);
            // The sent grid string is written back onto the result, so CurrentOptions holds the
            // saved grid even when the returned object does not carry it.
            CurrentOptions.ActiveGrid = toSave;
            // This resets the dirty baseline to the saved snapshot. Cells edited after toSave was
            // taken still compare as dirty.
            _loadedGrid = toSave;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to save active times: {ex.Message}");
            // On failure, _cells and _loadedGrid are left unchanged, so the grid stays dirty and
            // the user can save again.
            _gridErrorMessage = "Failed to save active times. Your changes have been kept - please try again.";
        }
        finally
        {
            IsLoading = false;
            StateHasChanged();
        }
    }

    private async Task LoadSchedulingOptionsAsync()
    {
        IsLoading = true;
        try
        {
            CurrentOptions = await SchedulingOptionsDataManager.ReadAsync(null);
            ApplyLoadedOptions(CurrentOptions);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to load scheduling options: {ex.Message}");
            // Errors go to the parent through OnError, and the settings keep their default values.
            await OnError.InvokeAsync(ex);
        }
        finally
        {
            IsLoading = false;
            StateHasChanged();
        }
    }

    private void ApplyLoadedOptions(SchedulingOptionsDto dto)
    {
        CurrentOptions = dto;
        PauseSchedules = dto.PauseSchedules;
        AllowRunNowInBlackout = dto.AllowRunNowInBlackout;
        AuditRetainedDays = dto.AuditRetainedDays;
        _cells = SchedulerActiveGrid.Parse(dto.ActiveGrid);
        // The baseline is taken from the parsed cells, not the raw dto string, so it is in the
        // same serialized form that GridIsDirty compares against.
        _loadedGrid = SchedulerActiveGrid.Serialize(_cells);
    }

    private async Task<SchedulingOptionsDto?> PersistAsync(SchedulingOptionsDto dto)
    {
        var response = await SchedulingOptionsDataManager.InsertAsync(null, dto, null);
        // If the insert returns anything other than a SchedulingOptionsDto, the dto that was sent
        // becomes the current options.
        return response as SchedulingOptionsDto ?? dto;
    }

    private async Task SaveInstantAsync(SchedulingOptionsDto dto, Action revert)
    {
        try
        {
            IsLoading = true;
            StateHasChanged();
            CurrentOptions = await PersistAsync(dto);
            // The fields are re-read from the persisted result so the page matches what was
            // stored.
            PauseSchedules = CurrentOptions.PauseSchedules;
            AllowRunNowInBlackout = CurrentOptions.AllowRunNowInBlackout;
            AuditRetainedDays = CurrentOptions.AuditRetainedDays;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to save scheduling options: {ex.Message}");
            // CurrentOptions keeps its previous value on failure, and revert restores only the
            // field that changed.
            revert();
        }
        finally
        {
            IsLoading = false;
            StateHasChanged();
        }
    }
}

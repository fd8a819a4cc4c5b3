using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Action = Syncfusion.Blazor.Grids.Action;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class HttpListenerEndpointPage : ComponentBase
{
    #region Dependency Injection
    [Inject]
    private HttpListenerEndpointDataManager DataManager { get; set; } = default!;

    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;
    #endregion

    #region Private Fields
    private DialogSettings EditDialogSettings = default!;
    #endregion

    #region Parameters
    [Parameter]
    public string pageRoute { get; set; } = default!;

    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    [Parameter]
    public bool IsTestEnvironment { get; set; } = false;
    #endregion

    #region Private methods

    private SfGrid<HttpListenerEndpointDto> EndpointsGrid { get; set; } = default!;
    private HttpListenerEndpointEditForm CurrentEditForm { get; set; } = default!;
    private bool ShowWebUsersDialog { get; set; } = false;
    private string SelectedEndpointId { get; set; } = default!;

    /// <summary>
    /// While an add or edit dialog is open, this flag blocks the web users dialog from opening on
    /// top of it.
    /// </summary>
    private bool IsEditDialogOpen { get; set; } = false;

    /// <summary>
    /// Opens the web users dialog for the specified endpoint, unless the edit dialog is open.
    /// Ensures that the dialog is closed before resetting the selected endpoint ID,
    /// and then re-opens the dialog with the new endpoint's data.
    /// </summary>
    /// <param name="endpoint">The HTTP listener endpoint DTO containing details of the selected endpoint.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task OpenWebUsersDialog(HttpListenerEndpointDto endpoint)
    {
        if (IsEditDialogOpen)
            return;

        try
        {
            // Close grid edit state before opening the dialog.
            if (EndpointsGrid is not null)
                await EndpointsGrid.CloseEditAsync();

            // Hiding the dialog before changing the ID makes it close and reopen, so it loads the
            // new endpoint's data rather than keeping the old one.
            ShowWebUsersDialog = false;
            StateHasChanged();
            await Task.Delay(50); // Ensure the dialog is closed before resetting the ID
            SelectedEndpointId = endpoint.HttpListenerEndpointId;
            ShowWebUsersDialog = true;
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // On failure the dialog is left closed rather than showing with a stale or half-set
            // endpoint.
            Console.WriteLine($"Error opening web users: {ex.Message}");
            ShowWebUsersDialog = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Handles the action begin event for the data grid, manipulating grid states based on the request type.
    /// </summary>
    /// <param name="args">The event arguments containing details about the current data grid action.</param>
    public void HandleActionBegin(ActionEventArgs<HttpListenerEndpointDto> args)
    {
        try
        {
            // Track when edit dialog is open (both Add and Edit operations)
            if (args.RequestType == Action.Add || args.RequestType == Action.BeginEdit)
            {
                // Add and BeginEdit both open the edit dialog, so the web users panel is hidden to
                // avoid having two dialogs open together.
                IsEditDialogOpen = true;
                ShowWebUsersDialog = false; // close Web Users panel to prevent dual-dialog conflict
                StateHasChanged();
            }
            else if (args.RequestType == Action.Cancel || args.RequestType == Action.Save)
            {
                // Clear the flag immediately.
                IsEditDialogOpen = false;
            }
            // Save is checked separately from the flag logic above, so it both clears the flag and
            // normalises the row.
            if (args.RequestType == Action.Save)
            {
                var data = args.Data;
                if (data is not null)
                {
                    // Normalize nulls that may come from older rows where columns were NULL
                    data.HttpListenerEndpointId = data.HttpListenerEndpointId ?? string.Empty;
                    data.Description = data.Description ?? string.Empty;
                    data.Route = data.Route ?? string.Empty;
                    data.ErrorMessagePath = data.ErrorMessagePath ?? string.Empty;
                    if (string.IsNullOrEmpty(data.SecondRoute))
                    {
                        data.SecondRoute = "/{uniquifier}";
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // This handler is synchronous, so the error callback is sent through InvokeAsync
            // rather than awaited here.
            InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
    #endregion
}

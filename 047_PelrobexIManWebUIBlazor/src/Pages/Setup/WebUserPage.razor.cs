/*
 * Code-behind for the web user grid page that reacts to Syncfusion grid actions. Begin-edit and
 * cancel toggle an edit-mode flag. A save is handed to the current edit form, which validates and
 * submits it instead of the grid. Exceptions from grid actions, and grid failures, go to the
 * parent through OnError.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.WebUsers;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;


namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;
public partial class WebUserPage : ComponentBase
{
    [Inject]
    private WebUserDataManager DataManager { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    protected IJSRuntime JSRuntime { get; set; }

    [Parameter]
    public string pageRoute { get; set; }

    SfGrid<WebUserDto> WebUsersGrid { get; set; }
    WebUserEditForm? CurrentEditForm { get; set; }
    bool ShowCustomPropertiesDialog { get; set; }
    private string SelectedWebUserId { get; set; }

    private WebUserDataManager _dataManager;
    private NavigationManager _navigationManager;
    private Microsoft.JSInterop.IJSRuntime _jsRuntime;
    private string _pageRoute;
    private EventCallback<Exception> _onError;
    private SfGrid<WebUserDto> _webUsersGrid;
    private WebUserEditForm _currentEditForm;
    private bool _showCustomPropertiesDialog = false;
    private string _selectedWebUserId;

    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    /// <summary>
    /// Handles grid actions as they happen; action types other than begin-edit, cancel and save
    /// pass through untouched.
    /// </summary>
    protected async Task HandleGridAction(ActionEventArgs<WebUserDto> args)
    {
        try
        {
            switch (args.RequestType)
            {
                case Syncfusion.Blazor.Grids.Action.BeginEdit:
                    _isEditMode = true;
                    break;

                case Syncfusion.Blazor.Grids.Action.Cancel:
                    _isEditMode = false;
                    break;

                case Syncfusion.Blazor.Grids.Action.Save:
                    // An invalid form cancels the save, so the grid stays in edit mode.
                    if (CurrentEditForm != null && !CurrentEditForm.IsValid())
                    {
                        args.Cancel = true;
                        return;
                    }

                    // With a form present, the grid's own save is cancelled and the form's submit
                    // does the saving. Without a form, the grid saves normally.
                    if (CurrentEditForm != null)
                    {
                        args.Cancel = true;
                        await CurrentEditForm.HandleValidSubmit();
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            // InvokeAsync runs the callback on the component's renderer context.
            await InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }

    protected async Task HandleWebUsersGridFailure(FailureEventArgs args)
    {
        await InvokeAsync(async () => await OnError.InvokeAsync(args.Error));
    }

    /// <summary>
    /// Does nothing until the grid reference has been set.
    /// </summary>
    private async Task RefreshGridAsync()
    {
        if (WebUsersGrid != null)
        {
            await WebUsersGrid.Refresh();
        }
    }

    /// <summary>
    /// Set by begin-edit and cleared by cancel; the save branch does not change it.
    /// </summary>
    bool _isEditMode;

    DialogSettings EditDialogSettings = new DialogSettings
        {
            Width = "100%"
        };

}

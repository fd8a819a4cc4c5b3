using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class HttpListenerEndpointWebUsersForm : ComponentBase
{
    [Inject] HttpListenerWebUserDataManager WebUserDataManager { get; set; }
    
    [Parameter] public string EndpointId { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }

    private List<PermittedWebUserDto> PermittedUsers { get; set; } = [];
    private List<PermittedWebUserDto> UnassignedUsers { get; set; } = [];
    
    private SfListBox<string[], PermittedWebUserDto> UnassignedListBox { get; set; }
    private SfListBox<string[], PermittedWebUserDto> PermittedListBox { get; set; }
    private Dictionary<string, object> listbox1Attr = new();
    private Dictionary<string, object> listbox2Attr = new();
    
    private string ErrorMessage { get; set; }
    private bool _permittedUsersLoaded;

    protected override async Task OnInitializedAsync()
    {
        // Users are loaded before the list boxes are created so both boxes start with data.
        await LoadUsers();
        await CreateListBoxes();
    }

    private async Task LoadUsers()
    {
        try
        {
            // If either call throws, the lists already assigned stay and the rest remain empty,
            // with the error shown on the form.
            var selectedUsers = await WebUserDataManager.GetSelectedUsers(EndpointId);
            PermittedUsers = selectedUsers.ToList();
            _permittedUsersLoaded = true;

            var deselectedUsers = await WebUserDataManager.GetDeselectedUsers(EndpointId);
            UnassignedUsers = deselectedUsers.ToList();
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error loading users: {ex.Message}";
        }
    }

    private async Task CloseForm()
    {
        try
        {
            // The list box holds the user's moves between lists, so its data is saved; before it
            // is rendered, the list as loaded is saved instead. Permitted users that failed to load
            // are not saved, so the endpoint keeps the users it has.
            if (_permittedUsersLoaded)
            {
                var dataToSave = PermittedListBox?.GetDataList() ?? PermittedUsers;
                await WebUserDataManager.Save(EndpointId, dataToSave);
            }
            // The form closes only after a successful save (or none); on failure it stays open
            // showing the error.
            await OnClose.InvokeAsync();
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error saving users: {ex.Message}";
        }
    }
}

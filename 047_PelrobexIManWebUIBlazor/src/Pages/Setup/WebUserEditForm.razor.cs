/*
 * Blazor form component that creates or edits a WebUserDto and reports results to its parent
 * through the OnSave and OnCancel callbacks. On initialization it fills in default throttle and
 * authentication types and, for new users, a token. Saving sends the user through the data
 * manager. A new OAuth2 user's returned partner credentials are shown once in a dialog, and the
 * parent is only told after that dialog is dismissed, using the saved user held in
 * _pendingSavedWebUser. Failures of data manager and clipboard calls are caught and shown through
 * ErrorMessage instead of being thrown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class WebUserEditForm : ComponentBase, IDisposable
{
    [Inject] 
    private WebUserDataManager DataManager { get; set; } = null!;
    
    [Inject] protected IJSRuntime JSRuntime { get; set; } = null!;
    
    [Parameter] public WebUserDto WebUser { get; set; } = null!;
    [Parameter] public bool IsEdit { get; set; }
    [Parameter] public EventCallback<WebUserDto> OnSave { get; set; }
    [Parameter] public EventCallback OnCancel { get; set; }

    private string? ErrorMessage { get; set; }

    /// <summary>Partner credentials returned by the API. Shown once; then cleared.</summary>
    private HttpListenerPartnerCredentialsResponse? PartnerCredentials { get; set; }

    /// <summary>
    /// Shared by the save flow and the regenerate flow; while true, the credentials dialog is
    /// shown.
    /// </summary>
    private bool ShowCredentialsDialog { get; set; }

    private bool ShowRegenerateConfirm { get; set; }
    private bool RegenerateInProgress { get; set; }

    public class AuthTypeItem
    {
        public string Value { get; set; } = null!;
        public string Text { get; set; } = null!;
    }

    public class ThrottleTypeItem
    {
        public string Value { get; set; } = null!;
        public string Text { get; set; } = null!;
    }

    private List<AuthTypeItem>? AuthTypes { get; set; }
    private List<ThrottleTypeItem>? ThrottleTypes { get; set; }
    private string? SelectedAuthType { get; set; }
    private string? SelectedThrottleType { get; set; }

    private async Task DismissCredentialsDialog()
    {
        ShowCredentialsDialog = false;
        PartnerCredentials = null;
        // The pending user is read and cleared before rendering and invoking OnSave, so a repeated
        // dismiss cannot send the same user twice. The regenerate flow sets no pending user, so in
        // that case OnSave can receive null.
        var pending = _pendingSavedWebUser;
        _pendingSavedWebUser = null;
        StateHasChanged();
        if (OnSave.HasDelegate) await OnSave.InvokeAsync(pending);
    }

    private async Task CopyToClipboard(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        try
        {
            // Calls the browser Clipboard API through JS interop. If the browser rejects the
            // write, it arrives here as an exception and is shown as an error instead of breaking
            // the component.
            await JSRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Could not copy to clipboard: {ex.Message}";
            StateHasChanged();
        }
    }

    private async Task GenerateNewGuid()
    {
        try
        {
            // The server-issued token is preferred. An empty result or a thrown call falls back to
            // a local uppercase GUID, so this method always leaves UserToken filled in.
            var guid = await DataManager!.GetNewGuid();
            if (!string.IsNullOrEmpty(guid))
            {
                WebUser!.UserToken = guid;
            }
            else
            {
                WebUser!.UserToken = Guid.NewGuid().ToString().ToUpper();
            }
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error generating GUID: {ex.Message}";
            WebUser!.UserToken = Guid.NewGuid().ToString().ToUpper();
        }
        StateHasChanged();
    }

    /// <summary>Regenerates the OAuth2 partner secret on the server; fails if the partner record does not exist.</summary>
    private async Task RegenerateOAuth2SecretOnServerAsync()
    {
        ShowRegenerateConfirm = false;
        ErrorMessage = null;
        // Without a token there is no partner record to address, so the call quietly does nothing.
        if (DataManager is null || WebUser is null || string.IsNullOrEmpty(WebUser.UserToken))
        {
            return;
        }

        // The flag is set and a render is forced before the await, so the UI can show progress
        // during the server call. The finally block clears it on every outcome.
        RegenerateInProgress = true;
        StateHasChanged();
        try
        {
            var creds = await DataManager.RegeneratePartnerSecret(WebUser.UserToken);
            PartnerCredentials = creds;
            ShowCredentialsDialog = true;
            _isDirty = false;
        }
        catch (ApiException ex)
        {
            // A 403 and a 404 get specific guidance. Any other status falls through to the generic
            // message that includes the exception text.
            ErrorMessage = ex.Status switch
            {
                403 => "Admin permission required to regenerate OAuth2 partner credentials.",
                404 => "OAuth2 partner record not found for this WebUser. Use the onboarding flow (delete and re-create the WebUser, or run the scripted onboarding) to provision a new partner.",
                _ => $"Failed to regenerate OAuth2 partner secret: {ex.Message}"
            };
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Failed to regenerate OAuth2 partner secret: {ex.Message}";
        }
        finally
        {
            RegenerateInProgress = false;
            StateHasChanged();
        }
    }

    private async Task SaveWebUser()
    {
        // Check if WebUser or DataManager is null
        if (WebUser is null || DataManager is null)
        {
            return;
        }

        ShowRegenerateConfirm = false;
        ErrorMessage = null;

        // The server's returned copy is used from here on rather than the edited WebUser, because
        // it carries the provisioning results read below.
        WebUserDto savedWebUser;
        try
        {
            // The web user controller's POST is its add-or-update
            savedWebUser = await DataManager.CreateWebUser(WebUser);
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error saving web user: {ex.Message}";
            StateHasChanged();
            return;
        }

        // The dirty flag is only cleared once the save call has returned without throwing.
        _isDirty = false;

        // OAuth2-secured partners have their credentials provisioned on the server during AddOrUpdate.
        // Surface them here so the admin can capture them once.
        if (!IsEdit && WebUser.HttpAuthenticationType == HttpAuthenticationType.eOAuth20)
        {
            if (savedWebUser.OAuth2Credentials is { } creds)
            {
                PartnerCredentials = creds;
                _pendingSavedWebUser = savedWebUser;
                ShowCredentialsDialog = true;
                StateHasChanged();
                return;
            }

            // The user was stored even though partner provisioning failed, which is why the
            // message reports a saved user rather than a failed save.
            if (!string.IsNullOrEmpty(savedWebUser.OAuth2ProvisionError))
            {
                ErrorMessage = $"WebUser saved, but partner provisioning failed: {savedWebUser.OAuth2ProvisionError}. Use Regenerate to issue a secret.";
                StateHasChanged();
                return;
            }

            ErrorMessage = "OAuth2 credentials were not returned from the server. The web user was saved — use Regenerate to issue a secret.";
            StateHasChanged();
            return;
        }

        if (OnSave.HasDelegate)
        {
            await OnSave.InvokeAsync(savedWebUser);
        }
    }

    private async Task Cancel()
    {
        if (OnCancel.HasDelegate)
        {
            await OnCancel.InvokeAsync();
        }
    }
    
    // Form validation properties
    private EditContext? _editContext;
    private bool _isDirty = false;
    private WebUserDto? _pendingSavedWebUser;

    // Handle form initialization
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Initialize WebUser if null
        WebUser ??= new WebUserDto();
        
        // Initialize form context
        _editContext = new EditContext(WebUser);
        _editContext.OnFieldChanged += HandleFieldChanged;
        
        // Set default values
        if (WebUser.HttpThrottleType == HttpThrottle.eNone)
        {
            WebUser.HttpThrottleType = HttpThrottle.eLeakyBucket;
        }
            
        if (WebUser.HttpAuthenticationType == HttpAuthenticationType.eNone)
        {
            WebUser.HttpAuthenticationType = HttpAuthenticationType.eBasicAuthentication;
        }

        // New users start enabled and get a token unless one was already supplied. GenerateNewGuid
        // renders once the token is set.
        if (!IsEdit)
        {
            WebUser.IsEnabled = true;
            // Generate a new token if this is a new user
            if (string.IsNullOrEmpty(WebUser.UserToken))
            {
                await GenerateNewGuid();
            }
        }
    }
}

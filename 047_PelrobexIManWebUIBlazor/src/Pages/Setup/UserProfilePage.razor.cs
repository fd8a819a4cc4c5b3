/*
 * Code-behind for the /UserProfile page. It loads profile details with a GET to
 * manage/UserManagement, posts edits back to the same path, and posts password changes to its
 * ChangePasswordAsync sub-path, each through the default named HttpClient. It also reads, watches
 * and writes the theme preference through IThemeService. Each operation sets its own busy, success
 * and error flags with a message, which the markup reads to show spinners and banners.
 */
using System;
using System.Net.Http;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Instances;
using Pelrobex.Experimental.Data.Services;
using Pelrobex.IManWebUI.Blazor.Services;
using System.Net.Http.Json;
using System.Text.Json;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;
[Route("/UserProfile")]
public partial class UserProfilePage : ComponentBase, IDisposable
{


    // User Profile specific properties
    [Inject] private IHttpClientFactory HttpClientFactory { get; set; } = default!;
    [Inject] private ILogger<UserProfilePage> Logger { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IThemeService ThemeService { get; set; } = default!;
    /// <summary>
    /// Seeded from ThemeService.Preference during initialization; UpdateSelectedTheme pushes the
    /// value back to the service.
    /// </summary>
    private ThemePreference SelectedTheme { get; set; }
    private UserDetails UserDetailsModel { get; set; } = new();
    private bool IsSaving { get; set; } = false;
    private bool UserDetailsSaved { get; set; } = false;
    private bool UserDetailsError { get; set; } = false;
    private string UserDetailsErrorMessage { get; set; } = string.Empty;

    // Password change properties
    private ChangePasswordModel PasswordModel { get; set; } = new();
    private bool IsChangingPassword { get; set; } = false;
    private bool PasswordChanged { get; set; } = false;
    private bool PasswordError { get; set; } = false;
    private string PasswordErrorMessage { get; set; } = string.Empty;

    // Password visibility toggles
    private bool ShowPassword { get; set; } = false;



    /// <summary>
    /// A relative URI, so each request is resolved against the BaseAddress of the default client;
    /// without one the call throws and lands in the method's catch block.
    /// </summary>
    private const string UserManagementApiPath = "manage/UserManagement";

    protected override async Task OnInitializedAsync()
    {
        // Initialize theme settings
        SelectedTheme = ThemeService.Preference;
        // The service's event keeps a reference to this component until the handler is removed,
        // which IDisposable on the class allows when the page goes away.
        ThemeService.PreferenceChanged += OnThemePreferenceChanged;
        // The details load only after the theme is set up, so a failed request still leaves the
        // theme selector working.
        await LoadUserDetails();
    }

    /// <summary>
    /// Reloads from the server and then clears both banners, so the page shows fresh data without a
    /// leftover save message.
    /// </summary>
    private async Task RefreshUserDetails()
    {
        await LoadUserDetails();
        UserDetailsSaved = false; // Reset any save indication
        UserDetailsError = false; // Reset any error indication
    }

    private async Task LoadUserDetails()
    {
        try
        {
            var httpClient = this.HttpClientFactory.CreateClient(Options.DefaultName);
            // A non-success status throws HttpRequestException, which goes to the catch block; a
            // JSON null body returns null and keeps the current model.
            var details = await httpClient.GetFromJsonAsync<UserDetails>(UserManagementApiPath);
            if (details != null)
            {
                UserDetailsModel = details;
                
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error loading user details");
            UserDetailsError = true;
            UserDetailsErrorMessage = "Failed to load user details. Please try again later.";
        }
    }

    private async Task SaveUserDetails()
    {
        try
        {
            // The flags are set before the first await, so the render that happens while the
            // request is pending shows the busy state and no stale banner.
            IsSaving = true;
            UserDetailsSaved = false;
            UserDetailsError = false;

            var httpClient = this.HttpClientFactory.CreateClient(Options.DefaultName);
            var response = await httpClient.PostAsJsonAsync(UserManagementApiPath, UserDetailsModel);
            
            if (response.IsSuccessStatusCode)
            {
                UserDetailsSaved = true;
                // Hide success message after 3 seconds
                await Task.Delay(3000);
                UserDetailsSaved = false;
                StateHasChanged();
            }
            else
            {
                // The server's response body is shown verbatim in the message, for example "Failed
                // to update profile: " followed by whatever text the API returned.
                var errorContent = await response.Content.ReadAsStringAsync();
                UserDetailsError = true;
                UserDetailsErrorMessage = $"Failed to update profile: {errorContent}";
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error saving user details");
            UserDetailsError = true;
            UserDetailsErrorMessage = "Failed to update profile. Please try again later.";
        }
        finally
        {
            // Runs on success, failure and exception alike, so the save button can never stay
            // stuck in its busy state.
            IsSaving = false;
        }
    }

    private async Task ChangePassword()
    {
        try
        {
            IsChangingPassword = true;
            PasswordChanged = false;
            PasswordError = false;

            var httpClient = this.HttpClientFactory.CreateClient(Options.DefaultName);
            
            // Map the model to the request expected by the API
            var request = new ChangePasswordRequest
            {
                CurrentPassword = PasswordModel.OldPassword,
                NewPassword = PasswordModel.NewPassword
            };

            var response = await httpClient.PostAsJsonAsync($"{UserManagementApiPath}/ChangePasswordAsync", request);
            
            if (response.IsSuccessStatusCode)
            {
                PasswordChanged = true;
                // Replacing the model empties the password fields once the server accepts the
                // change.
                PasswordModel = new ChangePasswordModel();
                
                // Hide success message after 3 seconds
                await Task.Delay(3000);
                PasswordChanged = false;
                StateHasChanged();
            }
            else
            {
                var errorContent = await response.Content.ReadAsStringAsync();
                PasswordError = true;
                PasswordErrorMessage = $"Failed to change password: {errorContent}";
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error changing password");
            PasswordError = true;
            PasswordErrorMessage = "Failed to change password. Please try again later.";
        }
        finally
        {
            IsChangingPassword = false;
        }
    }
    
    
    /// <summary>
    /// Called after the user picks a theme, to send the bound SelectedTheme to the service.
    /// </summary>
    private async Task UpdateSelectedTheme()
    {
        await ThemeService.SetPreferenceAsync(SelectedTheme);
        
    }
}

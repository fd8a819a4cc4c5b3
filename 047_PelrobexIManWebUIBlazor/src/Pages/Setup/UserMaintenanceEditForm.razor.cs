/*
 * Edit form component for one user account that loads, shows and changes that account through a
 * relative `manage/...` API. On each parameter set it makes sure `User` and its role list exist,
 * refreshes `User` in place from the API when it has an Id, and then loads the role names as
 * `RoleItem` options. The lock toggle and password reset call the API and change the shared `User`
 * object and the `ApiError`, `ErrorMessage` and `ShowResetConfirmation` state that the markup
 * reads. Each method catches exceptions, logs them and shows them through the error banner instead
 * of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Pelrobex.Authorization.Data.Models.ViewModels;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class UserMaintenanceEditForm : ComponentBase
    {
        [Inject] protected IHttpClientFactory HttpClientFactory { get; set; } = default!;
        [Inject] protected ILogger<UserMaintenanceEditForm> Logger { get; set; } = default!;
        /// <summary>
        /// Replaced with a new empty view model when null. Later code changes this same instance,
        /// so a parent holding the same reference also sees the refreshed values.
        /// </summary>
        [Parameter] public UserDetailsViewModel? User { get; set; }
        
        private IHttpClientFactory _httpClientFactory = default!;
        private ILogger<UserMaintenanceEditForm> _logger = default!;

        private UserDetailsViewModel userDetails = default!;
        private bool ShowResetConfirmation { get; set; } = false;
        private bool ApiError { get; set; } = false;
        private string ErrorMessage { get; set; } = string.Empty;
        private List<RoleItem> AvailableRoles { get; set; } = new();
        private string SelectedRole { get; set; } = string.Empty;
        
        /// <summary>
        /// The null-forgiving access holds because `OnParametersSetAsync` assigns `User` before its
        /// first await, and that runs before the first render.
        /// </summary>
        private string LockUnlockButtonText => User!.IsLockedOut ? "Unlock" : "Lock";
        private string LockUnlockIconPath => User!.IsLockedOut 
            ? "_content/Syncfusion.Blazor.Buttons/Images/spreadsheet_icons.svg#e865" 
            : "_content/Syncfusion.Blazor.Buttons/Images/spreadsheet_icons.svg#e864"; // lock/unlock icons

        protected override async Task OnParametersSetAsync()
        {
            // This makes sure later code and the markup can dereference `User` and `RoleNames`
            // without null checks.
            User ??= new UserDetailsViewModel();
            User.RoleNames ??= new List<string>();
            
            // A blank user with no Id has nothing to fetch, so only the roles are requested.
            if (!string.IsNullOrEmpty(User.Id))
            {
                await RefreshUserFromApi();
            }

            // Any exception from the role request is caught in GetAvailableRoles and shown as an
            // error banner.
            AvailableRoles = await GetAvailableRoles();
        }

        private async Task RefreshUserFromApi()
        {
            try
            {
                var client = GetHttpClient();
                var url = $"manage/users";

                // GET user details from API
                var response = await client.GetAsync($"{url}/id/{User!.Id}");

                if (response.IsSuccessStatusCode)
                {
                    var updatedUser = await response.Content.ReadFromJsonAsync<UserDetailsViewModel>();
                    if (updatedUser != null)
                    {
                        // Update existing user object with fresh data
                        User.LockoutEnabled = updatedUser.LockoutEnabled;
                        // Values are copied onto the existing object rather than replacing `User`,
                        // so `Id` and any fields not listed keep their current values.
                        User.LockoutEnd = updatedUser.LockoutEnd;
                        User.UserName = updatedUser.UserName;
                        User.Email = updatedUser.Email;
                        User.PhoneNumber = updatedUser.PhoneNumber;
                        // A null role list from the API becomes an empty list, keeping the
                        // guarantee set in `OnParametersSetAsync`.
                        User.RoleNames = updatedUser.RoleNames ?? new List<string>();

                        // This re-renders with the fresh user while `OnParametersSetAsync` is
                        // still waiting on the roles request.
                        StateHasChanged();
                    }
                }
                else
                {
                    Logger.LogError($"Failed to fetch user details: {response.StatusCode}");
                    ApiError = true;
                    // The banner shows the reason phrase, while the log records the status code.
                    ErrorMessage = $"Failed to load user details: {response.ReasonPhrase}";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error fetching user details from API");
                ApiError = true;
                ErrorMessage = $"API connection error: {ex.Message}";
            }
        }

        /// <summary>
        /// A failed status returns an empty list, so no role can be picked; a network error or a
        /// null or invalid body also returns an empty list and sets the error banner.
        /// </summary>
        private async Task<List<RoleItem>> GetAvailableRoles()
        {
            var roles = new List<RoleItem>();
            
            try
            {
                var client = GetHttpClient();
                var response = await client.GetAsync("manage/roles");

                if (response.IsSuccessStatusCode)
                {
                    var rolesList = JsonSerializer.Deserialize<List<string>>(await response.Content.ReadAsStringAsync())
                        ?? throw new JsonException("Role list response was empty.");
                    foreach (var role in rolesList)
                    {
                        // The role name serves as both the stored value and the displayed label.
                        roles.Add(new RoleItem { Value = role, Text = role });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error fetching roles from API");
                ApiError = true;
                ErrorMessage = $"API connection error: {ex.Message}";
                // This guarantees that any caught exception yields an empty list.
                roles.Clear();
            }

            return roles;
        }

        private async Task ToggleUserLockAsync()
        {
            // Without an Id there is no account to address, so the toggle silently does nothing.
            if (string.IsNullOrEmpty(User!.Id))
            {
                return;
            }

            try
            {
                var client = GetHttpClient();
                var url = $"manage/users";
                
                // The current lock state picks the request: a locked user gets an unlock POST, and
                // any other user gets a lock POST. Neither request has a body.
                if (User.IsLockedOut)
                {
                    // Unlock the user
                    var response = await client.PostAsync($"{url}/unlock/{User.Id}", null);
                    if (response.IsSuccessStatusCode)
                    {
                        // On success the local copy is updated directly instead of being reloaded
                        // from the API.
                        User.LockoutEnd = null;
                        StateHasChanged();
                    }
                    else
                    {
                        Logger.LogError($"Error unlocking user: {response.ReasonPhrase}");
                        ApiError = true;
                        ErrorMessage = $"Error unlocking user: {response.ReasonPhrase}";
                        StateHasChanged();
                    }
                }
                else
                {
                    // Lock the user
                    var response = await client.PostAsync($"{url}/lock/{User.Id}", null);
                    if (response.IsSuccessStatusCode)
                    {
                        // This marks the user locked locally with a lockout end of the current
                        // time plus 100 years.
                        User.LockoutEnd = DateTimeOffset.Now.AddYears(100); // Set far future date
                        StateHasChanged();
                    }
                    else
                    {
                        Logger.LogError($"Error locking user: {response.ReasonPhrase}");
                        ApiError = true;
                        ErrorMessage = $"Error locking user: {response.ReasonPhrase}";
                        StateHasChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error toggling user lock status");
                ApiError = true;
                ErrorMessage = $"API connection error: {ex.Message}";
                StateHasChanged();
            }
        }

        private async Task TriggerUserPasswordResetAsync()
        {
            // Clears any earlier banner, including one left by loading or locking, so only this
            // request's outcome is shown.
            ApiError = false;
            ErrorMessage = string.Empty;

            try
            {
                var client = GetHttpClient();

                var response = await client.GetAsync($"manage/UserManagement/ForgotPassword?email={Uri.EscapeDataString(User!.Email)}");

                if (response.IsSuccessStatusCode)
                {
                    ShowResetConfirmation = true;
                    StateHasChanged();

                    // Fire-and-forget timer that hides the confirmation after 5000 ms. It runs off
                    // the component's synchronization context, so the re-render goes through
                    // `InvokeAsync`.
                    _ = Task.Run(async () => {
                        await Task.Delay(5000);
                        ShowResetConfirmation = false;
                        await InvokeAsync(StateHasChanged);
                    });
                }
                else
                {
                    // The body is read so a server explanation can be appended, for example `Error
                    // triggering password reset: Bad Request - <body text>`.
                    var errorContent = await response.Content.ReadAsStringAsync();
                    Logger.LogError($"Error triggering password reset: {response.ReasonPhrase}");
                    ApiError = true;
                    ErrorMessage = $"Error triggering password reset: {response.ReasonPhrase}";
                    
                    if (!string.IsNullOrEmpty(errorContent))
                    {
                        ErrorMessage += $" - {errorContent}";
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error triggering password reset");
                ApiError = true;
                ErrorMessage = $"API connection error: {ex.Message}";
            }
        }
    }
}

/*
 * Drives a page that manages authenticator-app two-factor authentication: it loads the current
 * status on init, fetches setup data, enables 2FA with a verification code, regenerates recovery
 * codes, and disables or resets 2FA with a confirmation code. Each action calls the injected
 * authenticator service and stores the outcome in private page properties: flags, entered codes,
 * recovery codes, and one error or success message. Each action that calls the service sets
 * IsProcessing while it runs and clears it in a finally block. Exceptions are logged and replaced
 * by a fixed error message instead of propagating. While setup is shown, a browser script draws a
 * QR code from the setup URI after each render.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.IManWebUI.Blazor.Services;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

[Route("/TwoFactorAuthentication")]
public partial class TwoFactorAuthenticationPage : ComponentBase
{
    [Inject]
    private IAuthenticatorService AuthenticatorService { get; set; } = null!;

    [Inject]
    private ILogger<TwoFactorAuthenticationPage> Logger { get; set; } = null!;

    [Inject]
    private IJSRuntime JS { get; set; } = null!;

    /// <summary>
    /// Starts true so the page counts as loading before LoadStatus finishes the first time;
    /// LoadStatus resets it in finally, even on failure.
    /// </summary>
    private bool IsLoading { get; set; } = true;
    /// <summary>
    /// The empty-code checks return before this flag is ever set, so a rejected input never enters
    /// the processing state.
    /// </summary>
    private bool IsProcessing { get; set; }
    private bool Is2faEnabled { get; set; }
    private bool IsMfaEnforced { get; set; }
    private bool ShowSetup { get; set; }
    /// <summary>
    /// Only enabling or regenerating codes sets this, and nothing in this file sets it back to
    /// false.
    /// </summary>
    private bool ShowRecoveryCodes { get; set; }
    
    private EnableAuthenticatorModel? SetupModel { get; set; }
    private string VerificationCode { get; set; } = string.Empty;
    private string DisableCode { get; set; } = string.Empty;
    private string ResetCode { get; set; } = string.Empty;
    
    private string[]? RecoveryCodes { get; set; }
    /// <summary>
    /// Comes from the service when 2FA is already enabled at load, or from the length of a freshly
    /// generated code array.
    /// </summary>
    private int RecoveryCodesCount { get; set; }
    
    private string? ErrorMessage { get; set; }
    private string? SuccessMessage { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await LoadStatus();
    }

    private async Task LoadStatus()
    {
        try
        {
            IsLoading = true;
            ErrorMessage = null;
            
            Is2faEnabled = await AuthenticatorService.CheckIsAuthenticatorEnabledAsync();
            // The status calls run in sequence, so if the first one throws, this flag keeps its
            // previous value.
            IsMfaEnforced = await AuthenticatorService.IsMfaEnforcedAsync();
            
            if (Is2faEnabled)
            {
                // This is skipped when 2FA is off, so the count keeps its earlier value, which is
                // zero on the first load.
                RecoveryCodesCount = await AuthenticatorService.GetRecoveryCodesCountAsync();
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error loading 2FA status");
            ErrorMessage = "Failed to load 2FA status. Please try again later.";
        }
        finally
        {
            IsLoading = false;
        }
    }

    private async Task ShowSetupAuthenticator()
    {
        try
        {
            ErrorMessage = null;
            IsProcessing = true;
            
            SetupModel = await AuthenticatorService.GetAuthenticatorSetupConfigurationAsync();
            // This is reached only after the configuration arrives, so a failed call leaves
            // ShowSetup and the old SetupModel unchanged.
            ShowSetup = true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error loading authenticator setup configuration");
            ErrorMessage = "Failed to load authenticator setup. Please try again later.";
        }
        finally
        {
            IsProcessing = false;
        }
    }

    /// <summary>
    /// Runs after every render, not just the first, because firstRender is ignored, so the QR code
    /// in the element with id "qrcode" is redrawn on each render while setup is visible.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Generate QR code on client side after render when setup is shown
        if (ShowSetup && SetupModel is not null)
        {
            await JS.InvokeVoidAsync("Pelrobex.QrCode.generate", "qrcode", SetupModel.AuthenticatorUri);
        }
    }

    private async Task EnableAuthenticator()
    {
        if (string.IsNullOrWhiteSpace(VerificationCode))
        {
            ErrorMessage = "Please enter the verification code from your authenticator app.";
            return;
        }

        try
        {
            ErrorMessage = null;
            IsProcessing = true;
            
            var result = await AuthenticatorService.EnableAuthenticatorAsync(VerificationCode);
            
            if (result.IsSuccess)
            {
                ShowSetup = false;
                SetupModel = null;
                // The code is set to null rather than empty; IsNullOrWhiteSpace treats both the
                // same, so the next attempt is still rejected until a code is typed.
                VerificationCode = null!;
                Is2faEnabled = true;
                
                // Load recovery codes
                RecoveryCodes = await AuthenticatorService.GenerateRecoveryCodesAsync();
                // The count follows the new codes, e.g. an array of 10 codes gives 10 without
                // another service call.
                RecoveryCodesCount = RecoveryCodes.Length;
                ShowRecoveryCodes = true;
                
                SuccessMessage = "Two-factor authentication has been enabled successfully. Please save your recovery codes.";
            }
            else
            {
                // Service errors are joined into one line, so the messages "A" and "B" become "A;
                // B".
                ErrorMessage = string.Join("; ", result.ErrorMessages);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error enabling authenticator");
            ErrorMessage = "Failed to enable authenticator. Please try again.";
        }
        finally
        {
            IsProcessing = false;
        }
    }

    private async Task GenerateRecoveryCodes()
    {
        try
        {
            // Unlike EnableAuthenticator, which clears only ErrorMessage, this clears messages
            // through ClearMessages before calling the service.
            ClearMessages();
            IsProcessing = true;
            
            RecoveryCodes = await AuthenticatorService.GenerateRecoveryCodesAsync();
            RecoveryCodesCount = RecoveryCodes.Length;
            ShowRecoveryCodes = true;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error generating recovery codes");
            ErrorMessage = "Failed to generate recovery codes. Please try again.";
        }
        finally
        {
            IsProcessing = false;
        }
    }

    private async Task DisableAuthenticator()
    {
        if (string.IsNullOrWhiteSpace(DisableCode))
        {
            ErrorMessage = "Please enter your authenticator code to confirm.";
            return;
        }

        try
        {
            ClearMessages();
            IsProcessing = true;
            
            var result = await AuthenticatorService.DisableAuthenticatorAsync(DisableCode);
            
            if (result.IsSuccess)
            {
                Is2faEnabled = false;
                DisableCode = null!;
                SuccessMessage = "Two-factor authentication has been disabled.";
                
                // Clear success message after 3 seconds
                await Task.Delay(3000);
                // Blazor renders when the handler first yields, so the success message shows
                // during the 3-second wait. IsProcessing stays true until finally runs after the
                // delay. StateHasChanged renders the cleared message right away.
                SuccessMessage = null;
                StateHasChanged();
            }
            else
            {
                ErrorMessage = string.Join("; ", result.ErrorMessages);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error disabling authenticator");
            ErrorMessage = "Failed to disable authenticator. Please try again.";
        }
        finally
        {
            IsProcessing = false;
        }
    }

    private async Task ResetAuthenticator()
    {
        if (string.IsNullOrWhiteSpace(ResetCode))
        {
            ErrorMessage = "Please enter your authenticator code to confirm.";
            return;
        }

        try
        {
            ClearMessages();
            IsProcessing = true;
            
            var result = await AuthenticatorService.ResetAuthenticatorAsync(ResetCode);
            
            if (result.IsSuccess)
            {
                // A successful reset leaves 2FA off, just as a disable does, so a new
                // authenticator can be set up from the disabled state.
                Is2faEnabled = false;
                ResetCode = null!;
                SuccessMessage = "Authenticator has been reset. You can set up a new authenticator app.";
                
                // Clear success message after 3 seconds
                await Task.Delay(3000);
                // This mirrors the disable flow: the message is cleared after the delay, and
                // IsProcessing stays set until then.
                SuccessMessage = null;
                StateHasChanged();
            }
            else
            {
                ErrorMessage = string.Join("; ", result.ErrorMessages);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error resetting authenticator");
            ErrorMessage = "Failed to reset authenticator. Please try again.";
        }
        finally
        {
            IsProcessing = false;
        }
    }
}

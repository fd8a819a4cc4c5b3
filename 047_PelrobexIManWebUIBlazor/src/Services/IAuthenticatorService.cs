using Pelrobex.Authorization.Data.Models;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The signed-in user's authenticator app (two-factor sign-in) on the authorisation service.
/// </summary>
public interface IAuthenticatorService
{
    Task<bool> CheckIsAuthenticatorEnabledAsync();
    Task<EnableAuthenticatorModel> GetAuthenticatorSetupConfigurationAsync();
    Task<OperationResult> EnableAuthenticatorAsync(string code);
    Task<OperationResult> DisableAuthenticatorAsync(string code);
    Task<OperationResult> ResetAuthenticatorAsync(string code);
    Task<string[]> GenerateRecoveryCodesAsync();
    Task<int> GetRecoveryCodesCountAsync();
    Task<bool> IsMfaEnforcedAsync();
}

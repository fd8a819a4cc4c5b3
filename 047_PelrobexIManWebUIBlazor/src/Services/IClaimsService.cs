/*
 * Adds, removes or updates a named owner's claims, returning an OperationResult; an update takes
 * both the original and the modified claim.
 */
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.ViewModels;

namespace Pelrobex.IManWebUI.Blazor.Services;

public interface IClaimsService
{
    Task<OperationResult> AddClaimAsync(string owner, ClaimViewModel claimToAdd);
    Task<OperationResult> RemoveClaimAsync(string owner, ClaimViewModel claimToRemove);
    Task<OperationResult> UpdateClaimAsync(string owner, ClaimViewModel original, ClaimViewModel modified);
}

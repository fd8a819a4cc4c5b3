using Fluxor;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Fluxor state for the Reader Setup page.
/// </summary>
[FeatureState]
public record ReaderSetupEntry
{
    /// <summary>
    /// Shared starting value with no setup, not loading and no error.
    /// </summary>
    public static readonly ReaderSetupEntry Empty = new();

    public ReaderSetupDto? Setup { get; init; }
    public bool IsLoading { get; init; }
    public string? ErrorMessage { get; init; }
}

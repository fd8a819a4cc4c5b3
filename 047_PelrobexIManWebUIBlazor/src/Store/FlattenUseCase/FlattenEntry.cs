/*
 * Immutable state for one flatten setup: the setup, flags for loading and saving, and the last
 * error. It is changed only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;

public record FlattenEntry
{
    /// <summary>
    /// Shared default instance: the setup and error are null, and both flags are false.
    /// </summary>
    public static readonly FlattenEntry Empty = new();

    private readonly FlattenSetupDto _setup;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public FlattenSetupDto Setup { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

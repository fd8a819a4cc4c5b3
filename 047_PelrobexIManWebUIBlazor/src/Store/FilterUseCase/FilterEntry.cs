/*
 * Immutable state for one filter: the definition, flags for loading and saving, and the last
 * error. It is changed only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FilterUseCase;

public record FilterEntry
{
    /// <summary>
    /// Shared default instance: the filter and error are null, and both flags are false.
    /// </summary>
    public static readonly FilterEntry Empty = new();

    private readonly FilterDefinitionDto _filter;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public FilterDefinitionDto Filter { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

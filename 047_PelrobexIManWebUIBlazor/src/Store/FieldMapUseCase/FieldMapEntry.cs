/*
 * Immutable state for one field map: the map, flags for loading and saving, and the last error. It
 * is changed only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

public record FieldMapEntry
{
    /// <summary>
    /// Shared default instance: the map and error are null, and both flags are false.
    /// </summary>
    public static readonly FieldMapEntry Empty = new();

    private readonly FieldMapDto _fieldMap;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public FieldMapDto FieldMap { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

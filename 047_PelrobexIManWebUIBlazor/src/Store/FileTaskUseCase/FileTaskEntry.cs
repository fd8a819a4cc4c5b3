/*
 * Immutable state for one file task: the task, flags for loading and saving, and the last error.
 * It is changed only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;

public record FileTaskEntry
{
    /// <summary>
    /// Shared default instance: the task and error are null, and both flags are false.
    /// </summary>
    public static readonly FileTaskEntry Empty = new();

    private readonly FileTask _fileTask;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public FileTask FileTask { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

/*
 * Immutable state for one email task: the loaded task, whether a load or save is in progress, and
 * the last error. Values are set only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase;

public record EmailTaskEntry
{
    /// <summary>
    /// Shared default instance: the task and error are null, and both flags are false.
    /// </summary>
    public static readonly EmailTaskEntry Empty = new();

    private readonly EmailTask _emailTask;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public EmailTask EmailTask { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

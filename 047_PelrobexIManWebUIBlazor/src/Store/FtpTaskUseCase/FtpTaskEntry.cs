/*
 * Immutable state for one FTP task: the task, flags for loading and saving, and the last error. It
 * is changed only through initializers or with-expressions.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase;

public record FtpTaskEntry
{
    /// <summary>
    /// Shared default instance: the task and error are null, and both flags are false.
    /// </summary>
    public static readonly FtpTaskEntry Empty = new();

    private readonly FtpTask _ftpTask;
    private readonly bool _isLoading;
    private readonly bool _isSaving;
    private readonly string _errorMessage;

    public FtpTask FtpTask { get; init; }
    public bool IsLoading { get; init; }
    public bool IsSaving { get; init; }
    public string ErrorMessage { get; init; }
}

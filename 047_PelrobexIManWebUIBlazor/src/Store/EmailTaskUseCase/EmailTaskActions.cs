/*
 * Messages for the email-task use case, in two groups of three: a load request with its success
 * and failure outcomes, and an update request with its updated and save-failure outcomes. Every
 * message carries the transform hash it concerns. The success messages also carry an EmailTask,
 * and the failure messages carry an error string. Each class takes its values in the constructor
 * and exposes them through get-only properties, so a message cannot change after it is created.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase;

// ---- Load ---------------------------------------------------------------

public class LoadEmailTaskAction
{
    private readonly string _transformHash;

    /// <summary>
    /// The hash is stored as given, with no null or format check, and the later messages for this
    /// request carry their own hash.
    /// </summary>
    public LoadEmailTaskAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Completed load, holding the task that was fetched for the hash.
/// </summary>
public class LoadEmailTaskSuccessAction
{
    private readonly string _transformHash;
    private readonly EmailTask _emailTask;

    public LoadEmailTaskSuccessAction(string transformHash, EmailTask emailTask)
    {
        _transformHash = transformHash;
        _emailTask = emailTask;
    }

    public string TransformHash => _transformHash;
    public EmailTask EmailTask => _emailTask;
}

/// <summary>
/// Failed load. The message text is kept exactly as passed in, so it may be null or empty.
/// </summary>
public class LoadEmailTaskFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public LoadEmailTaskFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

// ---- Update -------------------------------------------------------------

public class UpdateEmailTaskAction
{
    private readonly string _transformHash;
    private readonly EmailTask _emailTask;

    /// <summary>
    /// Holds the edited task to be saved under the given hash. Neither argument is validated.
    /// </summary>
    public UpdateEmailTaskAction(string transformHash, EmailTask emailTask)
    {
        _transformHash = transformHash;
        _emailTask = emailTask;
    }

    public string TransformHash => _transformHash;
    public EmailTask EmailTask => _emailTask;
}

/// <summary>
/// Successful save. It carries the task as the save produced it, which may differ from the one in
/// the update request.
/// </summary>
public class EmailTaskUpdatedAction
{
    private readonly string _transformHash;
    private readonly EmailTask _emailTask;

    public EmailTaskUpdatedAction(string transformHash, EmailTask emailTask)
    {
        _transformHash = transformHash;
        _emailTask = emailTask;
    }

    public string TransformHash => _transformHash;
    public EmailTask EmailTask => _emailTask;
}

/// <summary>
/// Failed save, holding its own error text and no task.
/// </summary>
public class EmailTaskSaveFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public EmailTaskSaveFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

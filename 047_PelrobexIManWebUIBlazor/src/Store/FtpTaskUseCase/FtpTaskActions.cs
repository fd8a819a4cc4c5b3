/*
 * Messages for the FTP-task use case: a load request with success and failure outcomes, and an
 * update request with updated and save-failure outcomes. Every message carries a transform hash.
 * Success-type messages add an FtpTask, and failures add an error string. All values are set once
 * in the constructor.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase;
public class LoadFtpTaskAction
{
    private readonly string _transformHash;

    /// <summary>
    /// Carries only the hash, with no check on it.
    /// </summary>
    public LoadFtpTaskAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Completed load, holding the FtpTask that was fetched.
/// </summary>
public class LoadFtpTaskSuccessAction
{
    private readonly string _transformHash;
    private readonly FtpTask _ftpTask;

    public LoadFtpTaskSuccessAction(string transformHash, FtpTask ftpTask)
    {
        _transformHash = transformHash;
        _ftpTask = ftpTask;
    }

    public string TransformHash => _transformHash;
    public FtpTask FtpTask => _ftpTask;
}

public class LoadFtpTaskFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed load. The error text is stored as given.
    /// </summary>
    public LoadFtpTaskFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

public class UpdateFtpTaskAction
{
    private readonly string _transformHash;
    private readonly FtpTask _ftpTask;

    /// <summary>
    /// Holds the edited task to save under the hash. Neither argument is validated.
    /// </summary>
    public UpdateFtpTaskAction(string transformHash, FtpTask ftpTask)
    {
        _transformHash = transformHash;
        _ftpTask = ftpTask;
    }

    public string TransformHash => _transformHash;
    public FtpTask FtpTask => _ftpTask;
}

/// <summary>
/// Successful save, returning the task as saved.
/// </summary>
public class FtpTaskUpdatedAction
{
    private readonly string _transformHash;
    private readonly FtpTask _ftpTask;

    public FtpTaskUpdatedAction(string transformHash, FtpTask ftpTask)
    {
        _transformHash = transformHash;
        _ftpTask = ftpTask;
    }

    public string TransformHash => _transformHash;
    public FtpTask FtpTask => _ftpTask;
}

/// <summary>
/// Failed save, holding only the hash and the error.
/// </summary>
public class FtpTaskSaveFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public FtpTaskSaveFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

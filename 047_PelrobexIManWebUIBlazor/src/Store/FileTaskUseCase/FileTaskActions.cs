/*
 * Messages for the file-task use case: a load request with success and failure outcomes, and an
 * update request with updated and save-failure outcomes. Every message carries a transform hash.
 * Success-type messages add a FileTask, and failure messages add an error string. Values are taken
 * in the constructor and are only readable afterwards.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;

// ---- Load ---------------------------------------------------------------

public class LoadFileTaskAction
{
    private readonly string _transformHash;

    /// <summary>
    /// Load request that carries only the hash, with no validation.
    /// </summary>
    public LoadFileTaskAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

/// <summary>
/// Completed load, holding the fetched FileTask.
/// </summary>
public class LoadFileTaskSuccessAction
{
    private readonly string _transformHash;
    private readonly FileTask _fileTask;

    public LoadFileTaskSuccessAction(string transformHash, FileTask fileTask)
    {
        _transformHash = transformHash;
        _fileTask = fileTask;
    }

    public string TransformHash => _transformHash;
    public FileTask FileTask => _fileTask;
}

public class LoadFileTaskFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed load. The error text is stored as given, so it may be null or empty.
    /// </summary>
    public LoadFileTaskFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

// ---- Update -------------------------------------------------------------

public class UpdateFileTaskAction
{
    private readonly string _transformHash;
    private readonly FileTask _fileTask;

    /// <summary>
    /// Holds the edited task to be saved under the hash. Neither argument is checked.
    /// </summary>
    public UpdateFileTaskAction(string transformHash, FileTask fileTask)
    {
        _transformHash = transformHash;
        _fileTask = fileTask;
    }

    public string TransformHash => _transformHash;
    public FileTask FileTask => _fileTask;
}

/// <summary>
/// Successful save, returning the task as saved.
/// </summary>
public class FileTaskUpdatedAction
{
    private readonly string _transformHash;
    private readonly FileTask _fileTask;

    public FileTaskUpdatedAction(string transformHash, FileTask fileTask)
    {
        _transformHash = transformHash;
        _fileTask = fileTask;
    }

    public string TransformHash => _transformHash;
    public FileTask FileTask => _fileTask;
}

/// <summary>
/// Failed save, holding only the hash and the error.
/// </summary>
public class FileTaskSaveFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public FileTaskSaveFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

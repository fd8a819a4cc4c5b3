using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;

/// <summary>
/// Signals that a process task should be loaded.
/// </summary>
public class LoadProcessTaskAction
{
    public string TransformHash { get; }

    public LoadProcessTaskAction(string transformHash)
    {
        TransformHash = transformHash;
    }
}

/// <summary>
/// Signals that a process task was loaded successfully.
/// </summary>
public class LoadProcessTaskSuccessAction
{
    public string TransformHash { get; }
    /// <summary>
    /// The process task as loaded for this transform hash.
    /// </summary>
    public ProcessTask ProcessTask { get; }

    public LoadProcessTaskSuccessAction(string transformHash, ProcessTask processTask)
    {
        TransformHash = transformHash;
        ProcessTask = processTask;
    }
}

/// <summary>
/// Signals that loading a process task failed.
/// </summary>
public class LoadProcessTaskFailureAction
{
    public string TransformHash { get; }
    public string ErrorMessage { get; }

    public LoadProcessTaskFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}

/// <summary>
/// Signals that the user wants to save edits to a process task.
/// </summary>
public class UpdateProcessTaskAction
{
    public string TransformHash { get; }
    /// <summary>
    /// The edited task to save; the server's copy arrives in ProcessTaskUpdatedAction.
    /// </summary>
    public ProcessTask ProcessTask { get; }

    public UpdateProcessTaskAction(string transformHash, ProcessTask processTask)
    {
        TransformHash = transformHash;
        ProcessTask = processTask;
    }
}

/// <summary>
/// Signals that a process task update succeeded and the authoritative copy arrived.
/// </summary>
public class ProcessTaskUpdatedAction
{
    public string TransformHash { get; }
    /// <summary>
    /// The server's copy after the save, which should take the place of the local edits.
    /// </summary>
    public ProcessTask ProcessTask { get; }

    public ProcessTaskUpdatedAction(string transformHash, ProcessTask processTask)
    {
        TransformHash = transformHash;
        ProcessTask = processTask;
    }
}

/// <summary>
/// Signals that saving a process task failed.
/// </summary>
public class ProcessTaskSaveFailureAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Text explaining why saving the process task failed, kept with the transform hash it applies
    /// to.
    /// </summary>
    public string ErrorMessage { get; }

    public ProcessTaskSaveFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}

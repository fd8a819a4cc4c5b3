using Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of ProcessTaskControl (was missing): the task taken from its store entry (a copy to edit), the mapped
/// fields its command may use, and its save.
/// </summary>
public partial class ProcessTaskControl
{
    protected ProcessTaskEntry ProcessTaskSlot => EditorSlot?.ProcessTask ?? ProcessTaskEntry.Empty;

    /// <summary>The editor holds its transform's entry of the editor state.</summary>
    private bool IsActiveAnchor => EditorSlot != null;

    /// <summary>The mapped fields are loaded beside the task.</summary>
    protected override Task OnPageReadyAsync()
    {
        Dispatcher.Dispatch(new LoadTransformFieldsAction(TransformHash));
        return Task.CompletedTask;
    }

    /// <summary>Takes the loaded task once, as a copy the form edits, and the mapped fields as they arrive.</summary>
    private void TakeProcessTask()
    {
        _mappedFields ??= EditorSlot?.TransformFields?.TransformFields;
        ProcessTask loaded = ProcessTaskSlot.ProcessTask;
        if (_processTaskLoaded || loaded == null || ProcessTaskSlot.IsLoading)
            return;
        _processTask = new ProcessTask
        {
            Command = loaded.Command,
            WorkingDirectory = loaded.WorkingDirectory,
            MaxProcesses = loaded.MaxProcesses,
            UserId = loaded.UserId,
            Domain = loaded.Domain,
            Password = loaded.Password
        };
        _processTaskLoaded = true;
    }

    private void Save() => Dispatcher.Dispatch(new UpdateProcessTaskAction(TransformHash, _processTask));
}

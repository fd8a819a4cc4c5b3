using Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>The rest of FileTaskControl (was missing): the task taken from its store entry (a copy to edit) and its save.</summary>
public partial class FileTaskControl
{
    protected FileTaskEntry FileTaskSlot => EditorSlot?.FileTask ?? FileTaskEntry.Empty;

    /// <summary>Takes the loaded task once, as a copy the form edits.</summary>
    private void TakeFileTask()
    {
        FileTask loaded = FileTaskSlot.FileTask;
        if (_fileTaskLoaded || loaded == null || FileTaskSlot.IsLoading)
            return;
        _fileTask = new FileTask
        {
            TaskAction = loaded.TaskAction,
            FileSystemId = loaded.FileSystemId,
            SourcePath = loaded.SourcePath,
            SourceFileFilter = loaded.SourceFileFilter,
            DestinationPath = loaded.DestinationPath,
            DestinationFileFilter = loaded.DestinationFileFilter,
            AutocreateDestinationFolder = loaded.AutocreateDestinationFolder,
            CompressionPassword = loaded.CompressionPassword,
            CompressionOverwriteExisting = loaded.CompressionOverwriteExisting,
            CompressionAddExisting = loaded.CompressionAddExisting
        };
        _fileTaskLoaded = true;
    }

    private void Save() => Dispatcher.Dispatch(new UpdateFileTaskAction(TransformHash, _fileTask));
}

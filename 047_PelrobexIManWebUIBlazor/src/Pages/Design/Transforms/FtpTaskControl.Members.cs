using Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>The rest of FtpTaskControl (was missing): the task taken from its store entry (a copy to edit) and the mapped fields.</summary>
public partial class FtpTaskControl
{
    protected FtpTaskEntry FtpTaskSlot => EditorSlot?.FtpTask ?? FtpTaskEntry.Empty;

    /// <summary>Takes the loaded task once, as a copy the form edits, and the mapped fields as they arrive.</summary>
    private void TakeFtpTask()
    {
        _mappedFields ??= EditorSlot?.TransformFields?.TransformFields;
        FtpTask loaded = FtpTaskSlot.FtpTask;
        if (_ftpTaskLoaded || loaded == null || FtpTaskSlot.IsLoading)
            return;
        _ftpTask = new FtpTask
        {
            FtpSystemId = loaded.FtpSystemId,
            TaskAction = loaded.TaskAction,
            FileSystemId = loaded.FileSystemId,
            LocalDirectory = loaded.LocalDirectory,
            LocalFile = loaded.LocalFile,
            RemoteDirectory = loaded.RemoteDirectory,
            RemoteFile = loaded.RemoteFile,
            DeleteRemote = loaded.DeleteRemote
        };
        _ftpTaskLoaded = true;
    }
}

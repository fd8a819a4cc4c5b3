namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

/// <summary>
/// Code-behind for the FTP Task Control component. It edits a single FTP Task: the Local and Remote
/// File options, the FTP system used for the remote file, and Delete Remote. The FTP systems are
/// loaded from the server. The rendering lives in the .razor file.
/// </summary>
public partial class FtpTaskControl : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase.LoadFtpTaskAction(TransformHash));
    }

    // The FTP Task control being edited.
    private FtpTask _ftpTask;
    private bool _ftpTaskLoaded;

    // The mapped fields of the transform in context.
    private TransformFieldsDto _mappedFields;

    private List<MergeFieldRecord> _records;

    private IEnumerable<FtpDto> _ftpSystems;

    [Inject]
    private IHttpClientFactory HttpClientFactory { get; set; }

    /// <summary>
    /// The controls stay disabled until the FTP task has loaded.
    /// </summary>
    protected bool ControlsEnabled => _ftpTaskLoaded;

    /// <summary>
    /// Each enable flag defaults to false while no FTP task is loaded: the local file for a download or
    /// upload, the remote file for all but a folder delete, Delete Remote after a download.
    /// </summary>
    protected bool EnableLocal => _ftpTask?.TaskAction is eNonDataFTPTask.eFTPTaskDownload or eNonDataFTPTask.eFTPTaskUpload;

    protected bool EnableRemoteFile => _ftpTask != null && _ftpTask.TaskAction != eNonDataFTPTask.eFTPTaskDeleteRemoteFolder;

    protected bool EnableDeleteRemote => _ftpTask?.TaskAction == eNonDataFTPTask.eFTPTaskDownload;

    // True when at least one FTP system is selectable.
    protected bool HasFtpSystem => _ftpSystems?.Any() == true;

    // The RemoteFileSystemId selector value.
    protected string RemoteFileSystemId => _ftpTask?.FtpSystemId;

    protected override async Task OnPageReadyAsync()
    {
        // FTP systems load first so the remote system selector can resolve before mapped fields
        // arrive.
        await LoadFtpSystems();
        // The mapped fields of the transform in context are asked for beside them.
        await LoadMappedFieldsAsync();
    }

    /// <summary>
    /// Loads the FTP systems into _ftpSystems.
    /// </summary>
    private async Task LoadFtpSystems()
    {
        // Uses the authorized named client, so the request carries the user's credentials.
        _ftpSystems = await EntityListLoader.LoadAsync<FtpDto>(HttpClientFactory.CreateClient("authorizedClient"), "ftp");
    }

    /// <summary>
    /// Saves the control through the owning page.
    /// </summary>
    private async Task SaveAsync()
    {
        await PersistFtpTask();
        await OnAfterSaveAsync();
    }

    /// <summary>
    /// After a save, refreshes.
    /// </summary>
    private Task OnAfterSaveAsync()
    {
        StateHasChanged();
        return Task.CompletedTask;
    }

    private async void OnCopyChanged(ChangeEventArgs e)
    {
        // A copy brings the remote file down to the local one.
        _ftpTask.TaskAction = (bool)e.Value ? eNonDataFTPTask.eFTPTaskDownload : eNonDataFTPTask.eFTPTaskUpload;
        await PersistFtpTask();
    }

    private async void OnExportChanged(ChangeEventArgs e)
    {
        // An export sends the local file up to the remote one.
        _ftpTask.TaskAction = (bool)e.Value ? eNonDataFTPTask.eFTPTaskUpload : eNonDataFTPTask.eFTPTaskDownload;
        await PersistFtpTask();
    }

    private async void OnRemoveAfterChanged(ChangeEventArgs e)
    {
        _ftpTask.DeleteRemote = (bool)e.Value;
        await PersistFtpTask();
    }

    /// <summary>
    /// Updates the FTP Connection from the selector by matching the chosen Id against the loaded
    /// FTP systems.
    /// </summary>
    private async void OnFtpSystemChanged(ChangeEventArgs e)
    {
        string id = e.Value?.ToString();
        // The system is resolved by Id against the loaded systems; an id none has clears it.
        _ftpTask.FtpSystemId = _ftpSystems?.Any(system => system.FTPId == id) == true ? id : null;
        await PersistFtpTask();
    }

    /// <summary>
    /// Applies the FTP Task to the page's save model and saves it.
    /// </summary>
    private async Task PersistFtpTask()
    {
        // The task is saved through the store only once it has loaded.
        if (_ftpTaskLoaded)
            Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase.UpdateFtpTaskAction(TransformHash, _ftpTask));
        StateHasChanged();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Loads the mapped fields of the transform in context and the records offered for merging.
    /// </summary>
    private async Task LoadMappedFieldsAsync()
    {
        // Taken from the store as they arrive (TakeFtpTask).
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase.LoadTransformFieldsAction(TransformHash));
        await Task.CompletedTask;
    }
}

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;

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
    /// The controls stay disabled until the base page reports ready.
    /// </summary>
    protected bool ControlsEnabled => _ready;

    /// <summary>
    /// Each enable flag defaults to false while no FTP task is loaded.
    /// </summary>
    protected bool EnableLocal => _ftpTask?.Copy ?? false;

    protected bool EnableRemoteFile => _ftpTask?.Export ?? false;

    protected bool EnableDeleteRemote => _ftpTask?.RemoveAfter ?? false;

    // True when at least one FTP system is selectable.
    protected bool HasFtpSystem => FtpTaskControlPolicy.HasFtpSystem(_ftpSystems);

    // The RemoteFileSystemId selector value.
    protected string RemoteFileSystemId => FtpTaskControlPolicy.RemoteFileSystemId(_ftpTask?.FTPConnection);

    protected override async Task OnPageReadyAsync()
    {
        // FTP systems load first so the remote system selector can resolve before mapped fields
        // arrive.
        await LoadFtpSystems();
        // Mapped fields are fetched only when the source and target are mapped.
        if (TransformMappingEditor.IsSourceTargetMapped(MapSetup))
        {
            await LoadMappedFieldsAsync();
        }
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
        await ApplyAndSaveAsync(OnAfterSaveAsync);
    }

    /// <summary>
    /// After a successful save, delivers the merge selection when configured; otherwise refreshes.
    /// </summary>
    private async Task OnAfterSaveAsync()
    {
        // When the policy says so, delivering the merge selection replaces the plain refresh.
        if (FtpMergeSelectionPolicy.DeliverAfterSave(_ftpTask))
        {
            await DeliverMergedAsync();
            return;
        }
        StateHasChanged();
    }

    private async void OnCopyChanged(ChangeEventArgs e)
    {
        _ftpTask.Copy = (bool)e.Value;
        await PersistFtpTask();
    }

    private async void OnExportChanged(ChangeEventArgs e)
    {
        _ftpTask.Export = (bool)e.Value;
        await PersistFtpTask();
    }

    private async void OnRemoveAfterChanged(ChangeEventArgs e)
    {
        _ftpTask.RemoveAfter = (bool)e.Value;
        await PersistFtpTask();
    }

    /// <summary>
    /// Updates the FTP Connection from the selector by matching the chosen Id against the loaded
    /// FTP systems.
    /// </summary>
    private async void OnFtpSystemChanged(ChangeEventArgs e)
    {
        string id = e.Value?.ToString();
        // The connection is resolved by Id against the loaded systems; a missing id goes to the
        // policy to resolve.
        _ftpTask.FTPConnection = FtpTaskControlPolicy.FtpConnectionForId(id, _ftpSystems);
        await PersistFtpTask();
    }

    /// <summary>
    /// Applies the FTP Task to the page's save model and saves it.
    /// </summary>
    private async Task PersistFtpTask()
    {
        CryptoTransform crypto = _ftpTask.Cryptography;
        // Decryption defaults are applied before the task is placed on the save model, so it is
        // saved with them.
        FtpTaskControlPolicy.EnsureDecryptionDefaults(crypto);

        // The task and its loaded flag are copied onto the page model before saving, because the
        // save reads the page model.
        PageFieldMapping.FtpTask = _ftpTask;
        PageFieldMapping.FtpTaskLoaded = _ftpTaskLoaded;

        await SaveDataLibraryModelAsync();
        StateHasChanged();
    }

    /// <summary>
    /// Loads the mapped fields of the transform in context and the records offered for merging.
    /// </summary>
    private async Task LoadMappedFieldsAsync()
    {
        _mappedFields = await RepositoryClient.GetTransformFieldsAsync(JobDefinition, JobDefinition.Path);
        // Only records the merge policy accepts are offered.
        _records = FtpMergeSelectionPolicy.EligibleRecords(_mappedFields);
    }
}

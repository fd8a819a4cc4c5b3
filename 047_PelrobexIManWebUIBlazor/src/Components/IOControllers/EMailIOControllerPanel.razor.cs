using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Connectors.Providers.EMail.Pop;
using Pelrobex.Data.Model.Pop;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Lists;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

/// <summary>
/// Controller panel for the email provider, used as an input source. Every edit is
/// written back to the consumer as a complete set of style properties.
/// </summary>
public partial class EMailIOControllerPanel : ComponentBase
{
    // Style keys committed to the source's style properties.
    private const string PROP_HOST                = "host";
    private const string PROP_FOLDER              = "folder";
    private const string PROP_PREVIEW_WINDOW_DAYS = "previewwindowdays";
    private const string PROP_BATCH_SIZE          = "batchsize";
    private const string PROP_FROM_FILTER         = "fromfilter";
    private const string PROP_SUBJECT_FILTER      = "subjectfilter";
    private const string PROP_ATTACH_FILTER       = "attachfilter";
    private const string PROP_DATA_AS_ATTACHMENT  = "dataasattachment";
    private const string PROP_DELETE_FROM_SERVER  = "deletefromserver";
    private const string PROP_ENCODING            = "encoding";

    // The wire value used when no encoding has been stored.
    private const string DEFAULT_ENCODING = "autodetect";

    // Tooltip copy for the folder-reading settings.
    protected const string READ_POSITION_HELP =
        "Where this reader has got to in the folder. It moves only when a Mark Email Read task acknowledges the mail, so a run that fails part way through is read again rather than skipped. Both resets take effect immediately, whether or not this integration is saved.";

    protected const string PREVIEW_WINDOW_HELP =
        "How far back a preview in the Designer looks. It has no effect on a scheduled run, which reads from where the reader last got to.";

    protected const string BATCH_SIZE_HELP =
        "The most messages one run will take. The rest are left for the next run rather than dropped.";

    /// <summary>
    /// Raw style-properties snapshot the consumer binds to.
    /// </summary>
    [Parameter] public Dictionary<string, string> Properties { get; set; } = new();

    /// <summary>
    /// Reports whether this Input is enabled.
    /// </summary>
    [Parameter] public bool Enabled { get; set; }

    /// <summary>
    /// Monitor state of the input.
    /// </summary>
    [Parameter] public bool Monitor { get; set; } = true;

    /// <summary>Show the Monitor toggle (input cards).</summary>
    [Parameter] public bool ShowMonitor { get; set; } = true;

    /// <summary>
    /// Whether the reader-specific settings are shown.
    /// </summary>
    [Parameter] public bool ShowReaderSettings { get; set; }

    /// <summary>
    /// Reports whether the reader publishes a persisted read position.
    /// </summary>
    [Parameter] public bool SupportsReadPosition { get; set; }

    /// <summary>
    /// The reader's read position, or null when none is known.
    /// </summary>
    [Parameter] public ReadPositionDto? ReadPosition { get; set; }

    /// <summary>
    /// Raised when the operator chooses Reset to now.
    /// </summary>
    [Parameter] public EventCallback ReadPositionResetToNow { get; set; }

    /// <summary>
    /// Raised when the operator has confirmed Reset to zero.
    /// </summary>
    [Parameter] public EventCallback ReadPositionResetToZero { get; set; }

    /// <summary>
    /// Receives the complete style-property snapshot after every edit.
    /// </summary>
    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }
    /// <summary>
    /// Raised with the new value whenever the Monitor toggle changes.
    /// </summary>
    [Parameter] public EventCallback<bool> MonitorChanged { get; set; }

    /// <summary>
    /// Holds the last Properties snapshot the panel has observed.
    /// </summary>
    private Dictionary<string, string>? _observedProperties;
    private string _host = string.Empty;
    private string _folder = string.Empty;
    /// <summary>
    /// Fields hold the panel's working copy; every handler updates one field and then emits all of
    /// them.
    /// </summary>
    private int _previewWindowDays = 14;
    private int _batchSize = SourceSettingsWriter.DefaultEMailBatchSize;
    private string _fromFilter = string.Empty;
    private string _subjectFilter = string.Empty;
    private string _attachFilter = string.Empty;
    private bool _dataAsAttachment;
    private bool _deleteFromServer;
    private string _encoding = DEFAULT_ENCODING;

    // Reset to zero is confirmed in the panel before the host is asked to act.
    private bool _confirmingResetToZero;
    private SfDropDownList<string, PopEssenceDto>? _hostDropDown;

    /// <summary>
    /// The comparison ignores case, so a stored host type that differs from the IMAP marker only in
    /// letter case still counts as IMAP. A missing key or a null Properties means not IMAP.
    /// </summary>
    private bool IsImapServer =>
        string.Equals(Properties?.GetValueOrDefault(PopProviderTraits.PROP_SELECTED_ACCESS_HOST_TYPE),
            PopProviderTraits.ACCESS_HOST_IMAP,
            StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// A non-blank stored file-system id wins. Otherwise the stored name is used, and an empty
    /// string when neither is present. The indexer is reached only after the id was found
    /// non-blank, so the key exists there.
    /// </summary>
    private string ImapFileSystemId =>
        string.IsNullOrWhiteSpace(Properties?.GetValueOrDefault(PopProviderTraits.PROP_IMAP_FILE_SYSTEM_ID))
            ? (Properties?.GetValueOrDefault(PopProviderTraits.PROP_IMAP_FILE_SYSTEM_NAME) ?? string.Empty)
            : Properties![PopProviderTraits.PROP_IMAP_FILE_SYSTEM_ID];

    private string FolderText => _folder;

    private async Task RefreshPanelAsync()
    {
        // The dropdown reference is null until the component has rendered, so refreshing earlier
        // does nothing.
        if (_hostDropDown != null)
            await _hostDropDown.RefreshDataAsync();
    }

    private async Task EmitAsync()
    {
        // Every emit sends the full set of ten keys, not just the edited one, so the host always
        // receives a complete snapshot. Null fields become empty strings, and a null encoding
        // falls back to the default.
        var dict = new Dictionary<string, string>
        {
            [PROP_HOST]                = _host ?? string.Empty,
            [PROP_FOLDER]              = FolderText,
            [PROP_PREVIEW_WINDOW_DAYS] = _previewWindowDays.ToString(System.Globalization.CultureInfo.InvariantCulture),
            [PROP_BATCH_SIZE]          = _batchSize.ToString(System.Globalization.CultureInfo.InvariantCulture),
            [PROP_FROM_FILTER]         = _fromFilter ?? string.Empty,
            [PROP_SUBJECT_FILTER]      = _subjectFilter ?? string.Empty,
            [PROP_ATTACH_FILTER]       = _attachFilter ?? string.Empty,
            [PROP_DATA_AS_ATTACHMENT]  = BooleanString(_dataAsAttachment),
            [PROP_DELETE_FROM_SERVER]  = BooleanString(_deleteFromServer),
            [PROP_ENCODING]            = _encoding ?? DEFAULT_ENCODING,
        };

        await PropertiesChanged.InvokeAsync(dict);
    }

    private async Task OnHostChanged(ChangeEventArgs<string, PopEssenceDto> args)
    {
        // Only operator picks are emitted; a change raised while the dropdown's value is set from
        // code or bound data is ignored, so loading a saved host never echoes back as an edit.
        if (!args.IsInteracted) return;

        _host = args.Value ?? string.Empty;
        await EmitAsync();
    }

    private async Task OnFolderChanged(string value)
    {
        _folder = value;
        await EmitAsync();
    }

    private async Task OnFileSystemSelected(FileSystemBrowseResult result)
    {
        // A folder picked by browsing replaces any typed folder, and it is emitted the same way as
        // a typed change.
        _folder = result.Directory;
        await EmitAsync();
    }

    private async Task OnPreviewWindowDaysChanged(int value)
    {
        _previewWindowDays = value;
        await EmitAsync();
    }

    private async Task OnBatchSizeChanged(int value)
    {
        _batchSize = value;
        await EmitAsync();
    }

    private async Task OnFromFilterChanged(string value)
    {
        _fromFilter = value;
        await EmitAsync();
    }

    private async Task OnSubjectFilterChanged(string value)
    {
        _subjectFilter = value;
        await EmitAsync();
    }

    private async Task OnAttachFilterChanged(string value)
    {
        _attachFilter = value;
        await EmitAsync();
    }

    private async Task OnDataAsAttachmentChanged(bool value)
    {
        _dataAsAttachment = value;
        await EmitAsync();
    }

    private async Task OnDeleteFromServerChanged(bool value)
    {
        _deleteFromServer = value;
        await EmitAsync();
    }

    private async Task OnEncodingChanged(string value)
    {
        _encoding = value;
        await EmitAsync();
    }

    /// <summary>
    /// Lowercase "true"/"false" are written explicitly instead of bool.ToString(), which gives
    /// "True"/"False".
    /// </summary>
    private static string BooleanString(bool value) =>
        value ? "true" : "false";

    private async Task OnMonitorChanged(bool value)
    {
        // The local value is set first so the toggle shows the new state before the host's two-way
        // binding sends it back.
        Monitor = value;
        await MonitorChanged.InvokeAsync(value);
    }

    // Asks the host to move the read position to now.
    private async Task OnResetToNowClicked()
    {
        // The panel itself holds no read position; the host performs the move.
        await ReadPositionResetToNow.InvokeAsync();
    }

    // Only arms the confirmation. Nothing is asked of the host until the operator confirms.
    private void OnResetToZeroRequested()
    {
        _confirmingResetToZero = true;
    }

    private async Task OnResetToZeroConfirmed()
    {
        // The confirmation is cleared before the host is called, so the prompt closes even if the
        // callback throws or takes a while.
        _confirmingResetToZero = false;
        await ReadPositionResetToZero.InvokeAsync();
    }
}

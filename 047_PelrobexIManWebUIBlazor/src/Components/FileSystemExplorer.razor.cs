/*
 * Hosts a Syncfusion file manager over one file system connector, talking to backend
 * file-operations endpoints that receive the connector id. On initialization, and again whenever
 * FileSystemId changes, it probes the root with a "read" request, takes the permission flags from
 * that reply, fetches an advisory landing folder, then builds the toolbar and context menus and
 * computes the opening path. Loaded and BackendReady report the outcome, and Retry reruns the same
 * load. Opening a file either hands it to OnAccepted in Picker mode or opens it in a new browser
 * tab. After the first render it subscribes to a JavaScript window-resize bridge that calls back
 * to refresh the layout, and DisposeAsync unsubscribes.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.FileManager;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class FileSystemExplorer : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Bare endpoint paths; the Url properties below append the escaped active id as a query
    /// string, while FetchRootContext posts to FILE_OPERATIONS_URL bare and sends the id in
    /// CustomData instead.
    /// </summary>
    private const string FILE_OPERATIONS_URL = "/entityPersistence/FileSystemOps/FileOperations";
    private const string UPLOAD_URL          = "/entityPersistence/FileSystemOps/Upload";
    private const string DOWNLOAD_URL        = "/entityPersistence/FileSystemOps/Download";
    private const string OPEN_URL            = "/entityPersistence/FileSystemOps/Open";
    private const string INITIAL_PATH_URL    = "/entityPersistence/FileSystemOps/InitialPath";

    [Inject] protected IHttpClientFactory HttpClientFactory { get; set; } = default!;
    [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// The file system connector id.
    /// </summary>
    [Parameter] public string FileSystemId { get; set; } = string.Empty;

    [Parameter] public FileSystemBrowseMode Mode { get; set; } = FileSystemBrowseMode.Explorer;

    /// <summary>
    /// Optional tree path (e.g. "/CAD/Specs") to browse.
    /// </summary>
    [Parameter] public string? OpenAtPath { get; set; }

    [Parameter] public string? Height { get; set; }

    /// <summary>
    /// Invoked when the user accepts a selection in a picker mode. Never fires in Explorer mode.
    /// </summary>
    [Parameter] public EventCallback<FileSystemBrowseResult> OnAccepted { get; set; }

    protected bool AllowMultiSelection
        => FileSystemBrowseLogic.AllowsMultipleSelection(Mode);

    protected ViewType InitialView
        => ViewType.LargeIcons;

    protected bool Loaded { get; private set; }
    protected bool BackendReady { get; private set; }

    protected string UnavailableHeading => "File system unavailable";
    protected string UnavailableMessage => "This file system can't be browsed right now — it may be offline, removed, or you don't have access.";
    /// <summary>
    /// Shows "Retrying…" only while Retry is awaiting LoadContext, because Retry calls
    /// StateHasChanged after setting the flag.
    /// </summary>
    protected string RetryLabel => _retrying ? "Retrying…" : "Retry";

    protected List<ToolBarItemModel> ToolbarItems { get; private set; } = new();
    protected string[] FileContextItems { get; private set; } = Array.Empty<string>();
    protected string[] FolderContextItems { get; private set; } = Array.Empty<string>();
    protected string[] LayoutContextItems { get; private set; } = Array.Empty<string>();
    protected string OpeningPath { get; private set; } = string.Empty;

    private string _rootPath = string.Empty;
    private string? _backendInitialPhysicalPath;
    private bool _retrying;
    private readonly FileSystemAffordances _affordances = new();
    /// <summary>
    /// Fallback for SelectedItem, set when a file is accepted in Picker mode and cleared by
    /// LoadContext.
    /// </summary>
    private FileManagerDirectoryContent? _lastSelected;
    /// <summary>
    /// Compared with FileSystemId in OnParametersSetAsync to decide whether to reload.
    /// </summary>
    private string? _loadedFileSystemId;
    /// <summary>
    /// Feeds the endpoint URLs; it changes only at the end of a load, so the previous id stays in
    /// use until the new context is ready.
    /// </summary>
    private string? _activeFileSystemId;
    private SfFileManager<FileManagerDirectoryContent>? _fileManager;
    /// <summary>
    /// One id per component instance, 32 hex digits with no hyphens, used for both subscribe and
    /// unsubscribe.
    /// </summary>
    private readonly string _resizeSubscriptionId = Guid.NewGuid().ToString("n");
    private DotNetObjectReference<FileSystemExplorer>? _resizeReference;
    private bool _renderPending;

    /// <summary>
    /// Empty until the file manager reference is captured, then the manager's ID followed by
    /// "_fe_data".
    /// </summary>
    protected string FileManagerElementId => _fileManager is null
        ? ""
        : $"{_fileManager.ID}_fe_data";

    /// <summary>
    /// A null active id becomes an empty fileSystemId value rather than dropping the parameter.
    /// </summary>
    protected string FileOperationsUrl => $"{FILE_OPERATIONS_URL}?fileSystemId={Uri.EscapeDataString(_activeFileSystemId ?? string.Empty)}";
    protected string UploadUrl => $"{UPLOAD_URL}?fileSystemId={Uri.EscapeDataString(_activeFileSystemId ?? string.Empty)}";
    protected string DownloadUrl => $"{DOWNLOAD_URL}?fileSystemId={Uri.EscapeDataString(_activeFileSystemId ?? string.Empty)}";
    protected string OpenUrl => $"{OPEN_URL}?fileSystemId={Uri.EscapeDataString(_activeFileSystemId ?? string.Empty)}";

    // /InitialPath resolves the landing folder for this file system.
    // Best effort: on any failure the backend initial path stays null.
    private async Task FetchInitialPath(string fileSystemId)
    {
        // Cleared first, so a failed call leaves null rather than the previous connector's landing
        // folder.
        _backendInitialPhysicalPath = null;

        var client = HttpClientFactory.CreateClient("authorizedClient");
        var requestUrl = $"{INITIAL_PATH_URL}?fileSystemId={Uri.EscapeDataString(fileSystemId ?? string.Empty)}";

        try
        {
            var response = await client.GetAsync(requestUrl);
            // A non-success status returns quietly and leaves the path null.
            if (!response.IsSuccessStatusCode) return;

            var payload = await response.Content.ReadFromJsonAsync<InitialPathResponse>();
            _backendInitialPhysicalPath = payload?.Path;
        }
        catch
        {
            // InitialPath is advisory.
        }
    }

    // Root resolution doubles as the reachability probe: any non-success response or
    // missing root path leaves BackendReady false.
    private async Task FetchRootContext(string fileSystemId)
    {
        // Everything is reset before the request, so every early return or exception leaves
        // BackendReady false and all seven affordances off.
        _rootPath = string.Empty;
        BackendReady = false;
        _affordances.AllowDelete = false;
        _affordances.AllowUpload = false;
        _affordances.AllowDownload = false;
        _affordances.AllowParentNavigation = false;
        _affordances.AllowCreate = false;
        _affordances.AllowRename = false;
        _affordances.AllowMoveCopy = false;

        var client = HttpClientFactory.CreateClient("authorizedClient");
        // Reads the connector's "/" root; the reply carries the root path and the permission
        // flags.
        var request = new FileOperationsRequest
        {
            Action = "read",
            Path = "/",
            CustomData = new Dictionary<string, object?> { ["fileSystemId"] = fileSystemId },
        };

        try
        {
            var response = await client.PostAsJsonAsync(FILE_OPERATIONS_URL, request);
            if (!response.IsSuccessStatusCode) return;

            var payload = await response.Content.ReadFromJsonAsync<FileOperationsResponse>();
            // A successful status whose body lacks RootPath still counts as unreachable.
            if (payload is null || payload.RootPath is null) return;

            BackendReady = true;
            _rootPath = payload.RootPath;
            _affordances.AllowDelete = payload.AllowDelete;
            _affordances.AllowUpload = payload.AllowUpload;
            _affordances.AllowDownload = payload.AllowDownload;
            _affordances.AllowParentNavigation = payload.AllowParentNavigation;
            _affordances.AllowCreate = payload.AllowCreate;
            _affordances.AllowRename = payload.AllowRename;
            _affordances.AllowMoveCopy = payload.AllowMoveCopy;
        }
        catch
        {
            // Root context is optional. Keep deterministic UI even if the API is unavailable.
        }
    }

    /// <summary>
    /// Prefers the file manager's live selection, taking the last entry when several are selected;
    /// with no manager, an empty selection or a throwing call, it returns _lastSelected.
    /// </summary>
    private FileManagerDirectoryContent? SelectedItem()
    {
        try
        {
            var selected = _fileManager?.GetSelectedFiles();

            if (selected is { Count: > 0 })
            {
                return selected[^1];
            }
        }
        catch
        {
            // Fall back to the most recent event payload below.
        }

        return _lastSelected;
    }

    private async Task OnFileOpenAsync(FileOpenEventArgs<FileManagerDirectoryContent> args)
    {
        // Folders and missing details return without cancelling, leaving the file manager's own
        // handling in place.
        if (args.FileDetails is not { IsFile: true })
        {
            return;
        }

        if (Mode == FileSystemBrowseMode.Picker)
        {
            // Cancelling stops the file manager's default open, so in Picker mode opening a file
            // means accepting it.
            args.Cancel = true;
            _lastSelected = args.FileDetails;
            await OnAccepted.InvokeAsync(BuildResult(args.FileDetails));
            return;
        }

        // Explorer mode builds the Open address from the file's tree path and asks the browser's
        // window.open for a new tab.
        var openUrl = BuildOpenUrl(_activeFileSystemId, args.FileDetails.FilterPath, args.FileDetails.Name);
        await JSRuntime.InvokeVoidAsync("open", openUrl, "_blank");
    }

    /// <summary>
    /// The root must be fetched before the initial path and both before ComputeOpeningPath;
    /// recording _loadedFileSystemId here stops the OnParametersSetAsync that follows from loading
    /// a second time.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await FetchRootContext(FileSystemId);
        await FetchInitialPath(FileSystemId);
        BuildToolbarAndContextMenus();
        OpeningPath = FileSystemBrowseLogic.ComputeOpeningPath(_rootPath, _backendInitialPhysicalPath, OpenAtPath, Mode);
        _loadedFileSystemId = FileSystemId;
        _activeFileSystemId = FileSystemId;
        Loaded = true;
        _renderPending = true;
    }

    protected override async Task OnParametersSetAsync()
    {
        // Reload only when the file system id actually differs from the loaded one.
        if (!string.Equals(FileSystemId, _loadedFileSystemId, StringComparison.Ordinal))
        {
            await LoadContext();
        }
    }

    /// <summary>
    /// Subscribes only once; the object reference is kept so DisposeAsync can release it.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender) return;

        _resizeReference = DotNetObjectReference.Create(this);
        await JSRuntime.InvokeVoidAsync("Pelrobex.WindowResize.subscribe", _resizeSubscriptionId, _resizeReference);
    }

    [JSInvokable]
    public async Task OnExplorerWindowResized()
    {
        // Called from JavaScript, possibly before the file manager reference is captured.
        if (_fileManager is null) return;

        try
        {
            await _fileManager.RefreshLayoutAsync();
        }
        catch
        {
            // Layout refresh is advisory.
        }
    }

    /// <summary>
    /// The finally block clears _retrying even if LoadContext throws.
    /// </summary>
    protected async Task Retry()
    {
        _retrying = true;
        _renderPending = true;
        StateHasChanged();
        try
        {
            await LoadContext();
        }
        finally
        {
            _retrying = false;
        }
    }

    // Dispose is advisory — if the JS-side bridge is already gone there's nothing left to clean up.
    public async ValueTask DisposeAsync()
    {
        // Only a subscribed component unsubscribes; if the JavaScript call fails, the .NET
        // reference is still disposed.
        if (_resizeReference is not null)
        {
            try
            {
                await JSRuntime.InvokeVoidAsync("Pelrobex.WindowResize.unsubscribe", _resizeSubscriptionId);
            }
            catch
            {
                // Advisory — module gone otherwise.
            }

            _resizeReference.Dispose();
            _resizeReference = null;
        }
    }

    /// <summary>The chosen item as a folder and file name (a folder chosen gives its own path and no name).</summary>
    private static FileSystemBrowseResult BuildResult(FileManagerDirectoryContent item)
    {
        // Example: file "spec.pdf" with FilterPath "/CAD/" gives Directory "/CAD/" and FileName
        // "spec.pdf"; folder "Specs" with the same FilterPath gives Directory "/CAD/Specs/" and no
        // name.
        if (item is null) return new FileSystemBrowseResult();
        // An empty FilterPath means the item sits at the root, so the root virtual path is used.
        var filterPath = string.IsNullOrEmpty(item.FilterPath) ? FileSystemBrowseLogic.ROOT_VIRTUAL_PATH : item.FilterPath;
        return item.IsFile
            ? new FileSystemBrowseResult { Directory = filterPath, FileName = item.Name }
            : new FileSystemBrowseResult { Directory = filterPath.TrimEnd('/') + "/" + item.Name + "/" };
    }

    /// <summary>The file operations service's Open address of a file (id and tree path escaped).</summary>
    private static string BuildOpenUrl(string? fileSystemId, string? filterPath, string name)
    {
        // Trimming the trailing slash avoids a doubled separator: "/CAD/" and "a.dwg" give
        // "/CAD/a.dwg", which EscapeDataString turns into "%2FCAD%2Fa.dwg".
        var path = (string.IsNullOrEmpty(filterPath) ? FileSystemBrowseLogic.ROOT_VIRTUAL_PATH : filterPath).TrimEnd('/') + "/" + name;
        return $"{OPEN_URL}?fileSystemId={Uri.EscapeDataString(fileSystemId ?? string.Empty)}&path={Uri.EscapeDataString(path)}";
    }

    private void BuildToolbarAndContextMenus()
    {
        // Recomputed after each root fetch, so the menus follow the current connector's
        // affordances and the current Mode.
        ToolbarItems = FileSystemBrowseLogic.ToolbarItems(_affordances, Mode)
            .Select(name => new ToolBarItemModel { Name = name }).ToList();
        FileContextItems = FileSystemBrowseLogic.ContextItems(_affordances, Mode);
        // Folders get the same list as files.
        FolderContextItems = FileSystemBrowseLogic.ContextItems(_affordances, Mode);
        LayoutContextItems = FileSystemBrowseLogic.LayoutItems(_affordances, Mode);
    }

    /// <summary>Loads the file system named by FileSystemId again: root, landing folder, toolbar, opening path.</summary>
    private async Task LoadContext()
    {
        // Mirrors OnInitializedAsync, but first sets Loaded false and also clears _lastSelected,
        // so an item from the previous connector is never returned.
        Loaded = false;
        await FetchRootContext(FileSystemId);
        await FetchInitialPath(FileSystemId);
        BuildToolbarAndContextMenus();
        OpeningPath = FileSystemBrowseLogic.ComputeOpeningPath(_rootPath, _backendInitialPhysicalPath, OpenAtPath, Mode);
        _loadedFileSystemId = FileSystemId;
        _activeFileSystemId = FileSystemId;
        _lastSelected = null;
        Loaded = true;
        _renderPending = true;
    }

    /// <summary>
    /// Request and response shapes for the System.Net.Http.Json calls, which use web defaults:
    /// camelCase names when writing and case-insensitive matching when reading.
    /// </summary>
    private sealed class FileOperationsRequest
    {
        public string? Action { get; set; }
        public string? Path { get; set; }
        public IDictionary<string, object?>? CustomData { get; set; }
    }

    private sealed class FileOperationsResponse
    {
        /// <summary>
        /// When null, the whole reply is treated as a failed probe.
        /// </summary>
        public string? RootPath { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowUpload { get; set; }
        public bool AllowDownload { get; set; }
        public bool AllowParentNavigation { get; set; }
        public bool AllowCreate { get; set; }
        public bool AllowRename { get; set; }
        public bool AllowMoveCopy { get; set; }
    }

    private sealed class InitialPathResponse
    {
        public string? Path { get; set; }
    }
}

// Stand-in for the smaller Syncfusion.Blazor namespaces that 047 uses: Lists (SfListView), RichTextEditor
// (SfRichTextEditor as a content-editable area), FileManager (SfFileManager as a plain file list
// with a toolbar of buttons and right-click menus that post the file operations to its urls), Diagram
// (SfDiagramComponent with nodes and connectors as boxes), Layouts (SfSplitter panes), Notifications (SfToast),
// Calendars (SfDatePicker/SfDateTimePicker as date inputs) and Spinner (SfSpinner).
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Syncfusion.Blazor.Lists
{
    public class ClickEventArgs<TValue>
    {
        public TValue ItemData { get; set; }

        public string Text { get; set; }

        public int Index { get; set; }
    }

    public class ListViewFieldSettings<TValue> : ComponentBase
    {
        [CascadingParameter] internal SfListView<TValue> List { get; set; }

        [Parameter] public string Id { get; set; }

        [Parameter] public string Text { get; set; }

        protected override void OnParametersSet()
        {
            if (List != null)
            {
                List.TextField = Text;
            }
        }
    }

    public class ListViewEvents<TValue> : ComponentBase
    {
        [CascadingParameter] internal SfListView<TValue> List { get; set; }

        [Parameter] public EventCallback<ClickEventArgs<TValue>> Clicked { get; set; }

        protected override void OnParametersSet()
        {
            if (List != null)
            {
                List.Events = this;
            }
        }
    }

    /// <summary>A plain list of the DataSource items; a click raises Clicked.</summary>
    public class SfListView<TValue> : SfBaseComponent
    {
        [Parameter] public IEnumerable<TValue> DataSource { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public RenderFragment<TValue> Template { get; set; }

        [Parameter] public string HeaderTitle { get; set; }

        [Parameter] public bool ShowHeader { get; set; }

        /// <summary>
        /// Height is accepted but never used in this stub, so the list simply grows with its items,
        /// unlike Syncfusion's SfListView, which sets the list's height from it.
        /// </summary>
        [Parameter] public string Height { get; set; }

        internal string TextField { get; set; }

        internal ListViewEvents<TValue> Events { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-listview");
            builder.OpenComponent<CascadingValue<SfListView<TValue>>>(4);
            builder.AddComponentParameter(5, "Value", this);
            builder.AddComponentParameter(6, "IsFixed", true);
            builder.AddComponentParameter(7, "ChildContent", ChildContent);
            builder.CloseComponent();
            if (ShowHeader)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "e-list-header");
                builder.AddContent(10, HeaderTitle);
                builder.CloseElement();
            }
            builder.OpenElement(11, "ul");
            var index = 0;
            foreach (var item in DataSource ?? Enumerable.Empty<TValue>())
            {
                var current = item;
                var position = index++;
                var text = TextField == null ? item?.ToString() : Convert.ToString(Data.DataOperations.GetValue(item, TextField), CultureInfo.CurrentCulture);
                builder.OpenElement(12, "li");
                builder.AddAttribute(13, "class", "e-list-item");
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create(this, () => Events?.Clicked.InvokeAsync(new ClickEventArgs<TValue> { ItemData = current, Text = text, Index = position }) ?? Task.CompletedTask));
                if (Template != null)
                {
                    builder.AddContent(15, Template(item));
                }
                else
                {
                    builder.AddContent(16, text);
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.RichTextEditor
{
    public enum ToolbarCommand
    {
        Bold,
        Italic,
        Underline,
        StrikeThrough,
        FontName,
        FontSize,
        FontColor,
        BackgroundColor,
        Formats,
        Alignments,
        OrderedList,
        UnorderedList,
        Outdent,
        Indent,
        CreateLink,
        Image,
        CreateTable,
        ClearFormat,
        Undo,
        Redo,
        SourceCode,
        Separator,
        HorizontalSeparator
    }

    public class ToolbarItemModel
    {
        public ToolbarCommand Command { get; set; }

        public string Name { get; set; }

        public string TooltipText { get; set; }

        public RenderFragment Template { get; set; }
    }

    public class DropDownItemModel
    {
        public string Text { get; set; }

        public string Value { get; set; }

        public string CssClass { get; set; }

        public string Command { get; set; }

        public string SubCommand { get; set; }
    }

    public class ShortcutKeys
    {
        public Dictionary<string, string> Keys { get; set; } = new Dictionary<string, string>();
    }

    public class ActionBeginEventArgs
    {
        public string RequestType { get; set; }

        public bool Cancel { get; set; }

        public string Name { get; set; }
    }

    public class ChangeEventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>An editable HTML area; the HTML is sent back on each blur as Value.</summary>
    public class SfRichTextEditor : SfBaseComponent
    {
        private ElementReference _element;

        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Value { get; set; }

        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        [Parameter] public Expression<Func<string>> ValueExpression { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

        [Parameter] public bool Readonly { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Width { get; set; }

        [Parameter] public string Placeholder { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// SaveInterval is ignored in this stub. Value changes only when the content area loses
        /// focus, whereas Syncfusion's editor also pushes the value at this interval while the user
        /// types.
        /// </summary>
        [Parameter] public double SaveInterval { get; set; }

        /// <summary>
        /// This stub never raises OnActionBegin. Syncfusion raises it before each toolbar or
        /// editing action and lets the handler cancel it.
        /// </summary>
        [Parameter] public EventCallback<ActionBeginEventArgs> OnActionBegin { get; set; }

        [Parameter] public EventCallback<ChangeEventArgs> ValueChange { get; set; }

        /// <summary>The editor's current HTML.</summary>
        public async Task<string> GetXhtmlAsync()
        {
            try
            {
                return await JSRuntime.InvokeAsync<string>("Reflect.get", _element, "innerHTML");
            }
            catch (JSException)
            {
                return Value;
            }
        }

        /// <summary>The HTML of the current selection in the page (empty when nothing is selected).</summary>
        public async Task<string> GetSelectedHtmlAsync()
        {
            const string script = "(function(){var s=window.getSelection();if(!s||s.rangeCount===0)return '';"
                + "var d=document.createElement('div');d.appendChild(s.getRangeAt(0).cloneContents());return d.innerHTML;})()";
            try
            {
                return await JSRuntime.InvokeAsync<string>("eval", script);
            }
            catch (JSException)
            {
                return string.Empty;
            }
        }

        public Task RefreshUIAsync()
        {
            return InvokeAsync(StateHasChanged);
        }

        private async Task OnBlurAsync(FocusEventArgs e)
        {
            var html = await GetXhtmlAsync();
            if (html == Value)
            {
                return;
            }
            Value = html;
            await ValueChanged.InvokeAsync(html);
            await ValueChange.InvokeAsync(new ChangeEventArgs { Value = html });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-richtexteditor");
            builder.AddAttribute(4, "style", $"height:{Height};width:{Width}");
            // This stub draws no formatting toolbar: ChildContent is rendered as is, and the
            // toolbar settings it may hold produce no markup. Syncfusion's editor builds its
            // toolbar from RichTextEditorToolbarSettings.
            builder.AddContent(5, ChildContent);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "id", ID == null ? null : ID + "_rte-edit-view");
            builder.AddAttribute(8, "class", "e-content");
            builder.AddAttribute(9, "contenteditable", Enabled && !Readonly ? "true" : "false");
            builder.AddAttribute(10, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurAsync));
            builder.AddElementReferenceCapture(11, e => _element = e);
            builder.AddMarkupContent(12, Value);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class RichTextEditorToolbarSettings : ComponentBase
    {
        [Parameter] public List<ToolbarItemModel> Items { get; set; }
    }

    /// <summary>
    /// The font list is accepted and never read in this stub, unlike Syncfusion, which offers these
    /// items in the editor's font-name dropdown.
    /// </summary>
    public class RichTextEditorFontFamily : ComponentBase
    {
        [Parameter] public List<DropDownItemModel> Items { get; set; }
    }

    /// <summary>
    /// These callbacks are never read in this stub. The only change notice raised is the
    /// SfRichTextEditor's own ValueChange parameter, on blur. In Syncfusion, this component
    /// delivers the editor's action-begin and value-change events to the handlers set here.
    /// </summary>
    public class RichTextEditorEvents : ComponentBase
    {
        [Parameter] public EventCallback<ActionBeginEventArgs> OnActionBegin { get; set; }

        [Parameter] public EventCallback<ChangeEventArgs> ValueChange { get; set; }
    }
}

namespace Syncfusion.Blazor.FileManager
{
    public enum ViewType
    {
        LargeIcons,
        Details
    }

    /// <summary>A file or folder as the file manager's server side describes it.</summary>
    public class FileManagerDirectoryContent
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string FilterPath { get; set; }

        public string FilterId { get; set; }

        public string Id { get; set; }

        public string ParentId { get; set; }

        public bool IsFile { get; set; }

        public bool HasChild { get; set; }

        public long Size { get; set; }

        public string Type { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateModified { get; set; }

        public string Action { get; set; }

        public string NewName { get; set; }

        public string[] Names { get; set; }

        public string SearchString { get; set; }

        public bool CaseSensitive { get; set; }

        public FileManagerDirectoryContent[] Data { get; set; }

        public FileManagerDirectoryContent TargetData { get; set; }

        public string TargetPath { get; set; }

        public bool ShowHiddenItems { get; set; }
    }

    public class FileManagerResponse<TValue>
    {
        public TValue CWD { get; set; }

        public List<TValue> Files { get; set; }

        public FileDetails Details { get; set; }

        public ErrorDetails Error { get; set; }
    }

    public class ErrorDetails
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }

    /// <summary>What a "details" request answers for the selected items (or the folder).</summary>
    public class FileDetails
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Size { get; set; }

        public string Location { get; set; }

        public string Modified { get; set; }
    }

    public class FileOpenEventArgs<TValue>
    {
        public TValue FileDetails { get; set; }

        public bool Cancel { get; set; }
    }

    public class FileSelectEventArgs<TValue>
    {
        public TValue FileDetails { get; set; }

        public string Action { get; set; }
    }

    public class ToolBarItemModel
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public string TooltipText { get; set; }

        public string PrefixIcon { get; set; }

        public bool Visible { get; set; } = true;
    }

    public class FileManagerAjaxSettings : ComponentBase
    {
        [CascadingParameter] internal IFileManagerHost Host { get; set; }

        [Parameter] public string Url { get; set; }

        [Parameter] public string DownloadUrl { get; set; }

        [Parameter] public string UploadUrl { get; set; }

        /// <summary>
        /// GetImageUrl is not passed on to the host here, so image items show no preview.
        /// Syncfusion's file manager loads image thumbnails through this url.
        /// </summary>
        [Parameter] public string GetImageUrl { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetUrl(Url, UploadUrl, DownloadUrl);
        }
    }

    /// <summary>The toolbar's items, by name (NewFolder, Upload, Cut, Copy, Paste, Delete, Download, Rename, ...).</summary>
    public class FileManagerToolbarSettings : ComponentBase
    {
        [CascadingParameter] internal IFileManagerHost Host { get; set; }

        [Parameter] public List<ToolBarItemModel> ToolbarItems { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetToolbar(ToolbarItems);
        }
    }

    /// <summary>The right-click menus' items, by name: on a file, on a folder, on the list's background.</summary>
    public class FileManagerContextMenuSettings : ComponentBase
    {
        [CascadingParameter] internal IFileManagerHost Host { get; set; }

        [Parameter] public string[] File { get; set; }

        [Parameter] public string[] Folder { get; set; }

        [Parameter] public string[] Layout { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetContextMenu(File, Folder, Layout);
        }
    }

    public class FileManagerEvents<TValue> : ComponentBase
    {
        [CascadingParameter] internal IFileManagerHost Host { get; set; }

        [Parameter] public EventCallback<FileOpenEventArgs<TValue>> OnFileOpen { get; set; }

        [Parameter] public EventCallback<FileSelectEventArgs<TValue>> FileSelected { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetEvents(this);
        }
    }

    internal interface IFileManagerHost
    {
        void SetUrl(string url, string uploadUrl, string downloadUrl);

        void SetToolbar(List<ToolBarItemModel> items);

        void SetContextMenu(string[] file, string[] folder, string[] layout);

        void SetEvents(object events);
    }

    /// <summary>
    /// Lists the folder that its AjaxSettings Url answers for (the file manager's "read" request, posted as
    /// JSON) and opens folders on a double click; a file raises OnFileOpen. Its toolbar buttons and right-click
    /// menus do what the file manager does: create, rename, delete, move or copy (cut or copy, then paste),
    /// details and search post their request to the same Url; upload posts the chosen files as a form to
    /// UploadUrl; download submits a browser form to DownloadUrl, which answers with the file. The list is read
    /// again after each change.
    /// </summary>
    public class SfFileManager<TValue> : SfBaseComponent, IFileManagerHost where TValue : FileManagerDirectoryContent, new()
    {
        private static readonly System.Text.Json.JsonSerializerOptions WebJson = new(System.Text.Json.JsonSerializerDefaults.Web);
        private static readonly string[] SortFields = { "Name", "Size", "DateModified" };
        private string _url;
        private string _uploadUrl;
        private string _downloadUrl;
        private FileManagerEvents<TValue> _events;
        private string _pathParameter;
        private string _path = "/";
        private List<TValue> _files = new List<TValue>();
        private readonly List<TValue> _selected = new List<TValue>();
        private string _error;
        /// <summary>
        /// The toolbar starts empty, so nothing appears unless FileManagerToolbarSettings supplies
        /// items. Syncfusion's file manager shows its default toolbar (new folder, upload, cut,
        /// copy, paste, delete, download, rename, sort, refresh, view, details and others) when
        /// none is given.
        /// </summary>
        private List<ToolBarItemModel> _toolbar = new List<ToolBarItemModel>();
        /// <summary>
        /// The right-click menus likewise start empty and stay empty without
        /// FileManagerContextMenuSettings. Syncfusion provides default file, folder and layout
        /// menus.
        /// </summary>
        private string[] _fileMenu = Array.Empty<string>();
        private string[] _folderMenu = Array.Empty<string>();
        private string[] _layoutMenu = Array.Empty<string>();
        private string[] _menu;
        private readonly Stack<string> _back = new Stack<string>();
        private readonly Stack<string> _forward = new Stack<string>();
        private List<TValue> _clipboard;
        private string _clipboardPath;
        private string _clipboardAction;
        private string _prompt;
        private string _promptValue;
        private FileDetails _details;
        private ViewType? _view;
        private int _sort = -1;

        [Inject] private System.Net.Http.HttpClient Http { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public ViewType View { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Path { get; set; } = "/";

        [Parameter] public bool ShowHiddenItems { get; set; }

        [Parameter] public bool AllowMultiSelection { get; set; }

        void IFileManagerHost.SetUrl(string url, string uploadUrl, string downloadUrl)
        {
            var changed = _url != url;
            _url = url;
            _uploadUrl = uploadUrl;
            _downloadUrl = downloadUrl;
            if (changed)
            {
                _ = RefreshFilesAsync();
            }
        }

        void IFileManagerHost.SetToolbar(List<ToolBarItemModel> items)
        {
            if (!ReferenceEquals(_toolbar, items))
            {
                _toolbar = items ?? new List<ToolBarItemModel>();
                InvokeAsync(StateHasChanged);
            }
        }

        void IFileManagerHost.SetContextMenu(string[] file, string[] folder, string[] layout)
        {
            _fileMenu = file ?? Array.Empty<string>();
            _folderMenu = folder ?? Array.Empty<string>();
            _layoutMenu = layout ?? Array.Empty<string>();
        }

        void IFileManagerHost.SetEvents(object events)
        {
            _events = events as FileManagerEvents<TValue>;
        }

        /// <summary>The folder shown follows Path only when Path itself changes (the user's navigation stays).</summary>
        protected override void OnParametersSet()
        {
            if (_pathParameter != Path)
            {
                _pathParameter = Path;
                _path = Path ?? "/";
            }
        }

        public string[] SelectedItems => _selected.Select(f => f.Name).ToArray();

        public List<TValue> GetSelectedFiles()
        {
            return _selected.ToList();
        }

        public Task RefreshLayoutAsync()
        {
            return InvokeAsync(StateHasChanged);
        }

        public async Task RefreshFilesAsync()
        {
            if (string.IsNullOrEmpty(_url))
            {
                return;
            }
            var result = await PostAsync(new TValue { Action = "read", Path = _path, ShowHiddenItems = ShowHiddenItems, Data = Array.Empty<FileManagerDirectoryContent>() });
            _files = result?.Files ?? new List<TValue>();
            _selected.Clear();
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>Posts a file operation request to the Url; the answer's error (or the failure) is shown.</summary>
        private async Task<FileManagerResponse<TValue>> PostAsync(TValue request)
        {
            try
            {
                var response = await System.Net.Http.Json.HttpClientJsonExtensions.PostAsJsonAsync(Http, _url, request);
                var result = await System.Net.Http.Json.HttpContentJsonExtensions.ReadFromJsonAsync<FileManagerResponse<TValue>>(response.Content);
                _error = result?.Error?.Message;
                return result;
            }
            catch (Exception ex) when (ex is System.Net.Http.HttpRequestException or System.Text.Json.JsonException or NotSupportedException)
            {
                _error = ex.Message;
                return null;
            }
        }

        /// <summary>Reads the folder again after a change, keeping the change's error.</summary>
        private async Task ReadAgainAsync()
        {
            var error = _error;
            await RefreshFilesAsync();
            _error ??= error;
        }

        /// <summary>The folder of the selected items (a search lists items of other folders).</summary>
        private string ItemsPath()
        {
            return _selected.Count > 0 && !string.IsNullOrEmpty(_selected[0].FilterPath) ? _selected[0].FilterPath : _path;
        }

        private FileManagerDirectoryContent[] SelectedData()
        {
            return _selected.ToArray<FileManagerDirectoryContent>();
        }

        private Task GoAsync(string path)
        {
            _back.Push(_path);
            _forward.Clear();
            _path = path;
            return RefreshFilesAsync();
        }

        /// <summary>Runs a toolbar or menu item by its name.</summary>
        private async Task RunAsync(string name)
        {
            _menu = null;
            _details = null;
            switch (name)
            {
                case "Open" when _selected.Count > 0:
                    await OpenAsync(_selected[^1]);
                    break;
                case "Up" when _path.Trim('/').Length > 0:
                    var parent = _path.TrimEnd('/');
                    await GoAsync(parent.Substring(0, parent.LastIndexOf('/') + 1));
                    break;
                case "Back" when _back.Count > 0:
                    _forward.Push(_path);
                    _path = _back.Pop();
                    await RefreshFilesAsync();
                    break;
                case "Forward" when _forward.Count > 0:
                    _back.Push(_path);
                    _path = _forward.Pop();
                    await RefreshFilesAsync();
                    break;
                case "NewFolder":
                    _prompt = name;
                    _promptValue = "New folder";
                    break;
                case "Rename" when _selected.Count > 0:
                    _prompt = name;
                    _promptValue = _selected[^1].Name;
                    break;
                case "Cut" or "Copy" when _selected.Count > 0:
                    _clipboard = _selected.ToList();
                    _clipboardPath = ItemsPath();
                    _clipboardAction = name == "Cut" ? "move" : "copy";
                    break;
                case "Paste" when _clipboard != null:
                    await PostAsync(new TValue { Action = _clipboardAction, Path = _clipboardPath, Names = _clipboard.Select(f => f.Name).ToArray(),
                        Data = _clipboard.ToArray<FileManagerDirectoryContent>(), TargetPath = _path });
                    _clipboard = _clipboardAction == "move" ? null : _clipboard;
                    await ReadAgainAsync();
                    break;
                case "Delete" when _selected.Count > 0:
                    await PostAsync(new TValue { Action = "delete", Path = ItemsPath(), Names = SelectedItems, Data = SelectedData() });
                    await ReadAgainAsync();
                    break;
                case "Details":
                    _details = (await PostAsync(new TValue { Action = "details", Path = ItemsPath(), Names = SelectedItems, Data = SelectedData() }))?.Details;
                    break;
                case "Refresh":
                    await RefreshFilesAsync();
                    break;
                case "View":
                    _view = (_view ?? View) == ViewType.Details ? ViewType.LargeIcons : ViewType.Details;
                    break;
                case "Grid":
                    _view = ViewType.Details;
                    break;
                case "SortBy":
                    _sort = (_sort + 1) % SortFields.Length;
                    break;
            }
        }

        /// <summary>Creates the folder or renames the item the prompt was opened for.</summary>
        private async Task SavePromptAsync()
        {
            var request = _prompt == "NewFolder"
                ? new TValue { Action = "create", Path = _path, Name = _promptValue, Data = Array.Empty<FileManagerDirectoryContent>() }
                : new TValue { Action = "rename", Path = ItemsPath(), Name = _selected[^1].Name, NewName = _promptValue, Data = SelectedData() };
            _prompt = null;
            await PostAsync(request);
            await ReadAgainAsync();
        }

        private async Task SearchAsync(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                await RefreshFilesAsync();
                return;
            }
            var result = await PostAsync(new TValue { Action = "search", Path = _path, SearchString = "*" + text.Trim() + "*", ShowHiddenItems = ShowHiddenItems });
            _files = result?.Files ?? new List<TValue>();
            _selected.Clear();
        }

        /// <summary>Posts each chosen file to the UploadUrl as the form the upload takes (path, action, uploadFiles).</summary>
        private async Task UploadAsync(Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs e)
        {
            _menu = null;
            _error = null;
            try
            {
                foreach (var file in e.GetMultipleFiles(int.MaxValue))
                {
                    using var form = new System.Net.Http.MultipartFormDataContent
                    {
                        { new System.Net.Http.StringContent(_path), "path" },
                        { new System.Net.Http.StringContent("save"), "action" },
                        { new System.Net.Http.StreamContent(file.OpenReadStream(long.MaxValue)), "uploadFiles", file.Name }
                    };
                    var response = await Http.PostAsync(_uploadUrl, form);
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex) when (ex is System.Net.Http.HttpRequestException or IOException)
            {
                _error = ex.Message;
            }
            await ReadAgainAsync();
        }

        private async Task OpenAsync(TValue item)
        {
            var args = new FileOpenEventArgs<TValue> { FileDetails = item };
            if (_events != null)
            {
                await _events.OnFileOpen.InvokeAsync(args);
            }
            if (!args.Cancel && !item.IsFile)
            {
                await GoAsync(ItemsPathOf(item) + item.Name + "/");
            }
        }

        private string ItemsPathOf(TValue item)
        {
            return (string.IsNullOrEmpty(item.FilterPath) ? _path : item.FilterPath).TrimEnd('/') + "/";
        }

        /// <summary>A click selects the item (with Ctrl, adds it when several may be selected).</summary>
        private async Task SelectAsync(TValue item, bool add)
        {
            _menu = null;
            if (!AllowMultiSelection || !add)
            {
                _selected.Clear();
            }
            if (!_selected.Contains(item))
            {
                _selected.Add(item);
            }
            if (_events != null)
            {
                await _events.FileSelected.InvokeAsync(new FileSelectEventArgs<TValue> { FileDetails = item, Action = "select" });
            }
        }

        private void OpenMenu(TValue item)
        {
            if (!_selected.Contains(item))
            {
                _selected.Clear();
                _selected.Add(item);
            }
            _menu = item.IsFile ? _fileMenu : _folderMenu;
        }

        private IEnumerable<TValue> Shown()
        {
            return _sort switch
            {
                0 => _files.OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase),
                1 => _files.OrderBy(f => f.Size),
                2 => _files.OrderBy(f => f.DateModified),
                _ => _files
            };
        }

        private static string Label(string name)
        {
            return System.Text.RegularExpressions.Regex.Replace(name ?? "", "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>One toolbar or menu item: the search box, the upload file chooser, the download form, or a button.</summary>
        private RenderFragment Item(string name, string text) => builder =>
        {
            switch (name)
            {
                case "Search":
                    builder.OpenElement(0, "input");
                    builder.AddAttribute(1, "type", "search");
                    builder.AddAttribute(2, "placeholder", text);
                    builder.AddAttribute(3, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SearchAsync(e.Value?.ToString())));
                    builder.CloseElement();
                    break;
                case "Upload":
                    builder.OpenElement(10, "label");
                    builder.AddAttribute(11, "class", "e-btn");
                    builder.AddContent(12, text);
                    builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputFile>(13);
                    builder.AddComponentParameter(14, "OnChange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>(this, UploadAsync));
                    builder.AddComponentParameter(15, "multiple", true);
                    builder.AddComponentParameter(16, "style", "display:none");
                    builder.CloseComponent();
                    builder.CloseElement();
                    break;
                case "Download":
                    builder.OpenElement(20, "form");
                    builder.AddAttribute(21, "method", "post");
                    builder.AddAttribute(22, "action", _downloadUrl);
                    builder.OpenElement(23, "input");
                    builder.AddAttribute(24, "type", "hidden");
                    builder.AddAttribute(25, "name", "downloadInput");
                    builder.AddAttribute(26, "value", System.Text.Json.JsonSerializer.Serialize(
                        new TValue { Action = "download", Path = ItemsPath(), Names = SelectedItems, Data = SelectedData() }, WebJson));
                    builder.CloseElement();
                    builder.OpenElement(27, "button");
                    builder.AddAttribute(28, "type", "submit");
                    builder.AddAttribute(29, "disabled", _selected.Count == 0);
                    builder.AddContent(30, text);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                default:
                    builder.OpenElement(40, "button");
                    builder.AddAttribute(41, "type", "button");
                    builder.AddAttribute(42, "onclick", EventCallback.Factory.Create(this, () => RunAsync(name)));
                    builder.AddContent(43, name == "SortBy" && _sort >= 0 ? text + ": " + Label(SortFields[_sort]) : text);
                    builder.CloseElement();
                    break;
            }
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-filemanager");
            builder.AddAttribute(4, "style", $"height:{Height}");
            builder.OpenComponent<CascadingValue<IFileManagerHost>>(5);
            builder.AddComponentParameter(6, "Value", (IFileManagerHost)this);
            builder.AddComponentParameter(7, "IsFixed", true);
            builder.AddComponentParameter(8, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "e-toolbar");
            foreach (var item in _toolbar.Where(i => i.Visible))
            {
                builder.AddContent(11, Item(item.Name, item.Text ?? Label(item.Name)));
            }
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "e-address");
            builder.AddContent(14, _path);
            builder.CloseElement();
            if (!string.IsNullOrEmpty(_error))
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "e-error");
                builder.AddContent(17, _error);
                builder.CloseElement();
            }
            if (_prompt != null)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "e-dialog");
                builder.AddContent(20, Label(_prompt));
                builder.OpenElement(21, "input");
                builder.AddAttribute(22, "value", _promptValue);
                builder.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _promptValue = e.Value?.ToString()));
                builder.CloseElement();
                builder.OpenElement(24, "button");
                builder.AddAttribute(25, "type", "button");
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create(this, SavePromptAsync));
                builder.AddContent(27, "OK");
                builder.CloseElement();
                builder.OpenElement(28, "button");
                builder.AddAttribute(29, "type", "button");
                builder.AddAttribute(30, "onclick", EventCallback.Factory.Create(this, () => _prompt = null));
                builder.AddContent(31, "Cancel");
                builder.CloseElement();
                builder.CloseElement();
            }
            if (_details != null)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "e-details");
                builder.AddContent(34, $"{_details.Name} | {_details.Type} | {_details.Size} | {_details.Location} | {_details.Modified}");
                builder.CloseElement();
            }
            // This stub draws one flat list of the current folder, with no navigation pane, unlike
            // Syncfusion's file manager, which by default also shows a folder tree beside the file
            // view.
            builder.OpenElement(35, "ul");
            builder.AddAttribute(36, "id", ID + "_fe_data");
            builder.AddAttribute(37, "oncontextmenu", EventCallback.Factory.Create(this, () => _menu = _layoutMenu));
            builder.AddEventPreventDefaultAttribute(38, "oncontextmenu", true);
            foreach (var file in Shown())
            {
                var item = file;
                builder.OpenElement(39, "li");
                builder.AddAttribute(40, "class", _selected.Contains(item) ? "e-list-item e-active" : "e-list-item");
                builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => SelectAsync(item, e.CtrlKey)));
                builder.AddAttribute(42, "ondblclick", EventCallback.Factory.Create(this, () => OpenAsync(item)));
                builder.AddAttribute(43, "oncontextmenu", EventCallback.Factory.Create(this, () => OpenMenu(item)));
                builder.AddEventPreventDefaultAttribute(44, "oncontextmenu", true);
                builder.AddEventStopPropagationAttribute(45, "oncontextmenu", true);
                builder.AddContent(46, (item.IsFile ? "" : "\U0001F4C1 ") + item.Name);
                if ((_view ?? View) == ViewType.Details)
                {
                    builder.AddContent(47, $" | {(item.IsFile ? item.Size.ToString(CultureInfo.InvariantCulture) : "")} | {item.DateModified:g}");
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            if (_menu != null)
            {
                builder.OpenElement(48, "ul");
                builder.AddAttribute(49, "class", "e-contextmenu");
                foreach (var name in _menu)
                {
                    builder.OpenElement(50, "li");
                    builder.AddContent(51, Item(name, Label(name)));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.Diagram
{
    public class DiagramPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class ShapeAnnotation
    {
        public string Content { get; set; }
    }

    public class PathAnnotation
    {
        public string Content { get; set; }
    }

    public class Node
    {
        public string ID { get; set; }

        public double? OffsetX { get; set; }

        public double? OffsetY { get; set; }

        public double? Width { get; set; }

        public double? Height { get; set; }

        public DiagramObjectCollection<ShapeAnnotation> Annotations { get; set; } = new DiagramObjectCollection<ShapeAnnotation>();
    }

    public class Connector
    {
        public string ID { get; set; }

        public string SourceID { get; set; }

        public string TargetID { get; set; }

        public DiagramPoint SourcePoint { get; set; }

        public DiagramPoint TargetPoint { get; set; }

        public DiagramObjectCollection<PathAnnotation> Annotations { get; set; } = new DiagramObjectCollection<PathAnnotation>();
    }

    public class DiagramObjectCollection<T> : ObservableCollection<T>
    {
        public DiagramObjectCollection()
        {
        }

        public DiagramObjectCollection(IEnumerable<T> items) : base(items)
        {
        }
    }

    /// <summary>Nodes as positioned boxes with their first annotation, connectors as lines, in one SVG.</summary>
    public class SfDiagramComponent : SfBaseComponent
    {
        [Parameter] public DiagramObjectCollection<Node> Nodes { get; set; }

        /// <summary>
        /// Nothing in this stub can be dragged, resized or connected, so NodesChanged and
        /// ConnectorsChanged are never raised. Syncfusion's diagram is interactive and reports such
        /// edits through these callbacks.
        /// </summary>
        [Parameter] public EventCallback<DiagramObjectCollection<Node>> NodesChanged { get; set; }

        [Parameter] public DiagramObjectCollection<Connector> Connectors { get; set; }

        [Parameter] public EventCallback<DiagramObjectCollection<Connector>> ConnectorsChanged { get; set; }

        [Parameter] public string Width { get; set; } = "100%";

        [Parameter] public string Height { get; set; } = "500px";

        [Parameter] public RenderFragment ChildContent { get; set; }

        public Task RefreshDataSourceAsync()
        {
            return InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "svg", "e-diagram");
            builder.AddAttribute(4, "style", $"width:{Width};height:{Height}");
            var nodes = (IEnumerable<Node>)Nodes ?? Array.Empty<Node>();
            var byId = nodes.Where(n => n.ID != null).GroupBy(n => n.ID).ToDictionary(g => g.Key, g => g.First());
            foreach (var connector in (IEnumerable<Connector>)Connectors ?? Array.Empty<Connector>())
            {
                // Connectors here are straight lines between node centres, or between the given
                // points, with no arrowhead. Syncfusion ends connectors at the node boundary and
                // by default draws an arrow decorator at the target end.
                var source = connector.SourceID != null && byId.TryGetValue(connector.SourceID, out var s) ? new DiagramPoint { X = s.OffsetX ?? 0, Y = s.OffsetY ?? 0 } : connector.SourcePoint;
                var target = connector.TargetID != null && byId.TryGetValue(connector.TargetID, out var t) ? new DiagramPoint { X = t.OffsetX ?? 0, Y = t.OffsetY ?? 0 } : connector.TargetPoint;
                if (source == null || target == null)
                {
                    continue;
                }
                builder.OpenElement(5, "line");
                builder.AddAttribute(6, "x1", source.X.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(7, "y1", source.Y.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(8, "x2", target.X.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(9, "y2", target.Y.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(10, "stroke", "currentColor");
                builder.CloseElement();
            }
            foreach (var node in nodes)
            {
                var width = node.Width ?? 100;
                var height = node.Height ?? 40;
                var x = (node.OffsetX ?? 0) - width / 2;
                var y = (node.OffsetY ?? 0) - height / 2;
                // Every node is drawn as a plain rectangle, at a default size of 100 by 40 when no
                // size is set. Any shape setting in Syncfusion's Node has no counterpart in this
                // stub.
                builder.OpenElement(11, "rect");
                builder.AddAttribute(12, "x", x.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(13, "y", y.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(14, "width", width.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(15, "height", height.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(16, "fill", "none");
                builder.AddAttribute(17, "stroke", "currentColor");
                builder.CloseElement();
                builder.OpenElement(18, "text");
                builder.AddAttribute(19, "x", (node.OffsetX ?? 0).ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(20, "y", (node.OffsetY ?? 0).ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(21, "text-anchor", "middle");
                builder.AddContent(22, node.Annotations?.FirstOrDefault()?.Content);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.Layouts
{
    public class ResizingEventArgs
    {
        /// <summary>The pane sizes after the resize, in pixels.</summary>
        public List<double> PaneSize { get; set; }

        public bool Cancel { get; set; }
    }

    public class ResizeEventArgs : ResizingEventArgs
    {
    }

    public class SplitterPanes : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class SplitterPane : ComponentBase
    {
        [Parameter] public string Size { get; set; }

        [Parameter] public string Min { get; set; }

        [Parameter] public string Max { get; set; }

        /// <summary>
        /// Resizable, Min, Max and Collapsible are accepted and ignored in this stub: panes get no
        /// drag bar and never collapse, whereas Syncfusion's splitter lets users drag and collapse
        /// panes within these limits.
        /// </summary>
        [Parameter] public bool Resizable { get; set; } = true;

        [Parameter] public bool Collapsible { get; set; }

        [Parameter] public RenderFragment ContentTemplate { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-pane");
            builder.AddAttribute(2, "style", string.IsNullOrEmpty(Size) ? "flex:1" : $"flex:0 0 {Size}");
            builder.AddContent(3, ContentTemplate);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// These resize callbacks are never raised in this stub, because its panes cannot be resized.
    /// Syncfusion raises them when the user drags a separator.
    /// </summary>
    public class SplitterEvents : ComponentBase
    {
        [Parameter] public EventCallback<ResizeEventArgs> OnResizeStart { get; set; }

        [Parameter] public EventCallback<ResizingEventArgs> Resizing { get; set; }

        [Parameter] public EventCallback<ResizingEventArgs> OnResizeStop { get; set; }
    }

    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>Panes side by side (or stacked) in a flex box, at their given sizes.</summary>
    public class SfSplitter : SfBaseComponent
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public Orientation Orientation { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Width { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-splitter");
            builder.AddAttribute(4, "style", $"display:flex;flex-direction:{(Orientation == Orientation.Vertical ? "column" : "row")};height:{Height};width:{Width}");
            builder.AddContent(5, ChildContent);
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.Notifications
{
    public class ToastModel
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string CssClass { get; set; }

        public int Timeout { get; set; } = 5000;

        public bool ShowCloseButton { get; set; }
    }

    /// <summary>Messages shown in a corner until their timeout passes.</summary>
    public class SfToast : SfBaseComponent, IDisposable
    {
        /// <summary>
        /// Toasts are stacked in the container with no placement, animation or progress bar.
        /// Syncfusion's SfToast positions them by its Position settings and animates their show and
        /// hide.
        /// </summary>
        private readonly List<ToastModel> _shown = new List<ToastModel>();
        private bool _disposed;

        [Parameter] public string Title { get; set; }

        [Parameter] public string Content { get; set; }

        [Parameter] public int Timeout { get; set; } = 5000;

        [Parameter] public bool ShowCloseButton { get; set; }

        public async Task ShowAsync(ToastModel model = null)
        {
            var toast = model ?? new ToastModel { Title = Title, Content = Content, Timeout = Timeout };
            _shown.Add(toast);
            await InvokeAsync(StateHasChanged);
            if (toast.Timeout > 0)
            {
                _ = Task.Delay(toast.Timeout).ContinueWith(_ => Hide(toast));
            }
        }

        public Task HideAsync()
        {
            _shown.Clear();
            return InvokeAsync(StateHasChanged);
        }

        private void Hide(ToastModel toast)
        {
            if (!_disposed && _shown.Remove(toast))
            {
                InvokeAsync(StateHasChanged);
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-toast-container");
            foreach (var toast in _shown)
            {
                var current = toast;
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "e-toast " + toast.CssClass);
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "e-toast-title");
                builder.AddContent(8, toast.Title);
                builder.CloseElement();
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "e-toast-content");
                builder.AddContent(11, toast.Content);
                builder.CloseElement();
                if (toast.ShowCloseButton || ShowCloseButton)
                {
                    builder.OpenElement(12, "button");
                    builder.AddAttribute(13, "type", "button");
                    builder.AddAttribute(14, "onclick", EventCallback.Factory.Create(this, () => Hide(current)));
                    builder.AddContent(15, "\u00D7");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.Calendars
{
    public class ChangedEventArgs<TValue>
    {
        public TValue Value { get; set; }

        public bool IsInteracted { get; set; }
    }

    /// <summary>A date (or date and time) input bound to DateTime, DateTime?, DateTimeOffset or DateOnly values.</summary>
    public class SfDatePicker<TValue> : SfBaseComponent
    {
        [Parameter] public TValue Value { get; set; }

        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

        [Parameter] public string Placeholder { get; set; }

        /// <summary>
        /// Format is ignored in this stub: the browser's native date input displays the value in
        /// its own locale format. Syncfusion's picker formats the displayed text by this pattern
        /// and opens its own calendar popup.
        /// </summary>
        [Parameter] public string Format { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

        /// <summary>
        /// FloatLabelType has no effect here: the placeholder stays an ordinary placeholder, unlike
        /// Syncfusion, where it can float above the input as a label.
        /// </summary>
        [Parameter] public FloatLabelType FloatLabelType { get; set; }

        protected virtual string InputType => "date";

        protected virtual string InputFormat => "yyyy-MM-dd";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "span", "e-input-group e-date-wrapper");
            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "type", InputType);
            builder.AddAttribute(6, "class", "e-input");
            builder.AddAttribute(7, "value", FormatInput(Value));
            builder.AddAttribute(8, "placeholder", Placeholder);
            builder.AddAttribute(9, "disabled", !Enabled);
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            builder.CloseElement();
            builder.CloseElement();
        }

        private string FormatInput(object value)
        {
            return value switch
            {
                DateTime dateTime => dateTime.ToString(InputFormat, CultureInfo.InvariantCulture),
                DateTimeOffset offset => offset.ToString(InputFormat, CultureInfo.InvariantCulture),
                DateOnly date => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                TimeOnly time => time.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                _ => null
            };
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            if (BindConverter.TryConvertTo<TValue>(e.Value, CultureInfo.InvariantCulture, out var value))
            {
                Value = value;
                await ValueChanged.InvokeAsync(value);
            }
        }
    }

    public class SfDateTimePicker<TValue> : SfDatePicker<TValue>
    {
        protected override string InputType => "datetime-local";

        protected override string InputFormat => "yyyy-MM-ddTHH:mm:ss";
    }

    public class SfTimePicker<TValue> : SfDatePicker<TValue>
    {
        protected override string InputType => "time";

        protected override string InputFormat => "HH:mm:ss";
    }
}

namespace Syncfusion.Blazor.Spinner
{
    public class SfSpinner : SfBaseComponent
    {
        [Parameter] public bool Visible { get; set; }

        [Parameter] public string Size { get; set; }

        [Parameter] public string Label { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }
            // In place of Syncfusion's animated spinner graphic, this stub shows only the Label
            // text, or an ellipsis when no label is set.
            OpenRoot(builder, "span", "e-spinner-pane e-spin-show");
            builder.AddAttribute(4, "role", "progressbar");
            builder.AddContent(5, Label ?? "\u2026");
            builder.CloseElement();
        }
    }
}

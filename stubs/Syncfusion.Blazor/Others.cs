// Stand-in for the smaller Syncfusion.Blazor namespaces that 047 uses: Lists (SfListView), RichTextEditor
// (SfRichTextEditor as a content-editable area), FileManager (SfFileManager as a plain file list), Diagram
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

        [Parameter] public double SaveInterval { get; set; }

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

    public class RichTextEditorFontFamily : ComponentBase
    {
        [Parameter] public List<DropDownItemModel> Items { get; set; }
    }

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

        public object Error { get; set; }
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

        [Parameter] public string GetImageUrl { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetUrl(Url);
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
        void SetUrl(string url);

        void SetEvents(object events);
    }

    /// <summary>
    /// Lists the folder that its AjaxSettings Url answers for (the file manager's "read" request, posted as
    /// JSON) and opens folders on a click; a file click raises OnFileOpen.
    /// </summary>
    public class SfFileManager<TValue> : SfBaseComponent, IFileManagerHost where TValue : FileManagerDirectoryContent, new()
    {
        private string _url;
        private FileManagerEvents<TValue> _events;
        private string _path = "/";
        private List<TValue> _files = new List<TValue>();
        private readonly List<TValue> _selected = new List<TValue>();
        private string _error;

        [Inject] private System.Net.Http.HttpClient Http { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public ViewType View { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Path { get; set; } = "/";

        [Parameter] public bool ShowHiddenItems { get; set; }

        [Parameter] public bool AllowMultiSelection { get; set; }

        void IFileManagerHost.SetUrl(string url)
        {
            var changed = _url != url;
            _url = url;
            if (changed)
            {
                _ = RefreshFilesAsync();
            }
        }

        void IFileManagerHost.SetEvents(object events)
        {
            _events = events as FileManagerEvents<TValue>;
        }

        protected override void OnParametersSet()
        {
            _path = Path ?? "/";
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
            try
            {
                var request = new TValue { Action = "read", Path = _path, ShowHiddenItems = ShowHiddenItems, Data = Array.Empty<FileManagerDirectoryContent>() };
                var response = await System.Net.Http.Json.HttpClientJsonExtensions.PostAsJsonAsync(Http, _url, request);
                var result = await System.Net.Http.Json.HttpContentJsonExtensions.ReadFromJsonAsync<FileManagerResponse<TValue>>(response.Content);
                _files = result?.Files ?? new List<TValue>();
                _error = result?.Error?.ToString();
            }
            catch (Exception ex) when (ex is System.Net.Http.HttpRequestException or System.Text.Json.JsonException or NotSupportedException)
            {
                _error = ex.Message;
                _files = new List<TValue>();
            }
            _selected.Clear();
            await InvokeAsync(StateHasChanged);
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
                _path = (_path.TrimEnd('/') + "/" + item.Name + "/");
                await RefreshFilesAsync();
            }
        }

        private async Task SelectAsync(TValue item)
        {
            if (!AllowMultiSelection)
            {
                _selected.Clear();
            }
            _selected.Add(item);
            if (_events != null)
            {
                await _events.FileSelected.InvokeAsync(new FileSelectEventArgs<TValue> { FileDetails = item, Action = "select" });
            }
        }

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
            builder.AddAttribute(10, "class", "e-address");
            builder.AddContent(11, _path);
            builder.CloseElement();
            if (!string.IsNullOrEmpty(_error))
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "e-error");
                builder.AddContent(14, _error);
                builder.CloseElement();
            }
            builder.OpenElement(15, "ul");
            builder.AddAttribute(16, "id", ID + "_fe_data");
            foreach (var file in _files)
            {
                var item = file;
                builder.OpenElement(17, "li");
                builder.AddAttribute(18, "class", _selected.Contains(item) ? "e-list-item e-active" : "e-list-item");
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(item)));
                builder.AddAttribute(20, "ondblclick", EventCallback.Factory.Create(this, () => OpenAsync(item)));
                builder.AddContent(21, (item.IsFile ? "" : "\U0001F4C1 ") + item.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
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

        [Parameter] public string Format { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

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
            OpenRoot(builder, "span", "e-spinner-pane e-spin-show");
            builder.AddAttribute(4, "role", "progressbar");
            builder.AddContent(5, Label ?? "\u2026");
            builder.CloseElement();
        }
    }
}

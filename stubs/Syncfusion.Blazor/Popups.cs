// Stand-in for Syncfusion.Blazor.Popups: SfDialog as a plain (modal) panel with a header, the content of
// DialogTemplates and the DialogButtons, ShowAsync/HideAsync, Visible/VisibleChanged and the DialogEvents
// (OnOpen, Opened, OnClose, Closed) with the BeforeCloseEventArgs/CloseEventArgs the code reads.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Popups
{
    public class BeforeOpenEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class OpenEventArgs
    {
        /// <summary>
        /// Nothing reads PreventFocus, and this stub moves focus nowhere on open, unlike
        /// Syncfusion, which focuses an element inside the dialog unless this is set.
        /// </summary>
        public bool PreventFocus { get; set; }
    }

    public class BeforeCloseEventArgs
    {
        public bool Cancel { get; set; }

        /// <summary>"Escape", "Close Icon" or "User Action".</summary>
        public string ClosedBy { get; set; }

        public bool IsInteracted { get; set; }
    }

    public class CloseEventArgs
    {
        public string ClosedBy { get; set; }

        public bool IsInteracted { get; set; }
    }

    public class SfDialog : SfBaseComponent
    {
        internal readonly List<TemplateSlot> Slots = new List<TemplateSlot>();
        private DialogTemplates _templates;
        private DialogButtons _buttons;
        private bool _visible;

        [Parameter] public bool Visible { get; set; } = true;

        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

        [Parameter] public string Header { get; set; }

        [Parameter] public string Content { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public string Width { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string MinHeight { get; set; }

        [Parameter] public bool IsModal { get; set; }

        [Parameter] public bool ShowCloseIcon { get; set; }

        [Parameter] public bool CloseOnEscape { get; set; } = true;

        /// <summary>
        /// AllowDragging, EnableResize, Target and ZIndex are accepted but never read, so the panel
        /// cannot be dragged or resized, is not moved into a target element and gets no z-index,
        /// unlike Syncfusion, which applies all four.
        /// </summary>
        [Parameter] public bool AllowDragging { get; set; }

        [Parameter] public bool EnableResize { get; set; }

        [Parameter] public string Target { get; set; }

        [Parameter] public double ZIndex { get; set; }

        internal DialogEvents Events { get; set; }

        protected override void OnParametersSet()
        {
            _visible = Visible;
        }

        internal void SetTemplates(DialogTemplates templates)
        {
            var first = _templates == null;
            _templates = templates;
            if (first)
            {
                StateHasChanged();
            }
            TemplateSlot.RefreshAll(Slots);
        }

        internal void SetButtons(DialogButtons buttons)
        {
            var first = _buttons == null;
            _buttons = buttons;
            if (first)
            {
                StateHasChanged();
            }
            TemplateSlot.RefreshAll(Slots);
        }

        /// <summary>
        /// isFullScreen is ignored here: a true value still opens the normal panel, unlike
        /// Syncfusion, where it shows the dialog full screen.
        /// </summary>
        public async Task ShowAsync(bool? isFullScreen = null)
        {
            if (_visible)
            {
                return;
            }
            var args = new BeforeOpenEventArgs();
            if (Events != null)
            {
                await Events.OnOpen.InvokeAsync(args);
            }
            if (args.Cancel)
            {
                return;
            }
            _visible = true;
            await VisibleChanged.InvokeAsync(true);
            await InvokeAsync(StateHasChanged);
            if (Events != null)
            {
                await Events.Opened.InvokeAsync(new OpenEventArgs());
            }
        }

        public Task HideAsync()
        {
            return CloseAsync("User Action", false);
        }

        private async Task CloseAsync(string closedBy, bool interacted)
        {
            if (!_visible)
            {
                return;
            }
            var args = new BeforeCloseEventArgs { ClosedBy = closedBy, IsInteracted = interacted };
            if (Events != null)
            {
                await Events.OnClose.InvokeAsync(args);
            }
            if (args.Cancel)
            {
                return;
            }
            _visible = false;
            await VisibleChanged.InvokeAsync(false);
            await InvokeAsync(StateHasChanged);
            if (Events != null)
            {
                await Events.Closed.InvokeAsync(new CloseEventArgs { ClosedBy = closedBy, IsInteracted = interacted });
            }
        }

        private Task OnKeyDownAsync(KeyboardEventArgs e)
        {
            return CloseOnEscape && e.Key == "Escape" ? CloseAsync("Escape", true) : Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfDialog>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            if (!_visible)
            {
                return;
            }
            if (IsModal)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "e-dlg-overlay");
                builder.CloseElement();
            }
            OpenRoot(builder, "div", IsModal ? "e-dialog e-dlg-modal" : "e-dialog");
            builder.AddAttribute(6, "style", $"width:{Width};height:{Height};min-height:{MinHeight}");
            builder.AddAttribute(7, "tabindex", "-1");
            builder.AddAttribute(8, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDownAsync));
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "e-dlg-header-content");
            builder.AddContent(11, Header);
            TemplateSlot.Render(builder, 12, Slots, () => _templates?.Header);
            if (ShowCloseIcon)
            {
                builder.OpenElement(15, "button");
                builder.AddAttribute(16, "type", "button");
                builder.AddAttribute(17, "class", "e-dlg-closeicon-btn");
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => CloseAsync("Close Icon", true)));
                builder.AddContent(19, "\u00D7");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "e-dlg-content");
            builder.AddContent(22, Content);
            TemplateSlot.Render(builder, 23, Slots, () => _templates?.Content);
            builder.CloseElement();
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "e-footer-content");
            TemplateSlot.Render(builder, 32, Slots, () => _templates?.FooterTemplate);
            TemplateSlot.Render(builder, 35, Slots, () => _buttons?.ChildContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class DialogTemplates : ComponentBase
    {
        [CascadingParameter] internal SfDialog Dialog { get; set; }

        [Parameter] public RenderFragment Header { get; set; }

        [Parameter] public RenderFragment Content { get; set; }

        [Parameter] public RenderFragment FooterTemplate { get; set; }

        protected override void OnParametersSet()
        {
            Dialog?.SetTemplates(this);
        }
    }

    public class DialogButtons : ComponentBase
    {
        [CascadingParameter] internal SfDialog Dialog { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void OnParametersSet()
        {
            Dialog?.SetButtons(this);
        }
    }

    public class DialogButton : ComponentBase
    {
        [Parameter] public string Content { get; set; }

        [Parameter] public bool IsPrimary { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public string CssClass { get; set; }

        /// <summary>
        /// IconCss is never rendered, so the button shows only its text, unlike Syncfusion, which
        /// adds an icon element with these classes.
        /// </summary>
        [Parameter] public string IconCss { get; set; }

        [Parameter] public string Type { get; set; } = "button";

        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", Type);
            builder.AddAttribute(2, "class", (IsPrimary ? "e-btn e-primary " : "e-btn ") + CssClass);
            builder.AddAttribute(3, "disabled", Disabled);
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnClick.InvokeAsync(e)));
            builder.AddContent(5, Content);
            builder.CloseElement();
        }
    }

    public class DialogEvents : ComponentBase
    {
        [CascadingParameter] internal SfDialog Dialog { get; set; }

        [Parameter] public EventCallback<BeforeOpenEventArgs> OnOpen { get; set; }

        [Parameter] public EventCallback<OpenEventArgs> Opened { get; set; }

        [Parameter] public EventCallback<BeforeCloseEventArgs> OnClose { get; set; }

        [Parameter] public EventCallback<CloseEventArgs> Closed { get; set; }

        /// <summary>
        /// Created is never invoked by this stub, unlike Syncfusion, which raises it once the
        /// dialog has been created.
        /// </summary>
        [Parameter] public EventCallback<object> Created { get; set; }

        protected override void OnParametersSet()
        {
            if (Dialog != null)
            {
                Dialog.Events = this;
            }
        }
    }

    /// <summary>
    /// X and Y are never read and this component takes no cascading dialog, so the panel's position
    /// does not change, unlike Syncfusion, which places the dialog at these coordinates.
    /// </summary>
    public class DialogPositionData : ComponentBase
    {
        [Parameter] public string X { get; set; }

        [Parameter] public string Y { get; set; }
    }

    /// <summary>A title shown on hover: the plain title attribute.</summary>
    public class SfTooltip : SfBaseComponent
    {
        [Parameter] public string Content { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "span", "e-tooltip");
            builder.AddAttribute(4, "title", Content);
            builder.AddContent(5, ChildContent);
            builder.CloseElement();
        }
    }
}

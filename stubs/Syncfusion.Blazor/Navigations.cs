// Stand-in for Syncfusion.Blazor.Navigations: SfTab with TabItems (header buttons and one shown content),
// AddTab/RemoveTab/GetTabItemById and the Added/Removing/Removed/OnDragStart events; SfToolbar with ItemModel
// and ClickEventArgs; SfAccordion as plain collapsible sections.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations
{
    public enum ContentLoad
    {
        Dynamic,
        Init,
        Demand
    }

    public enum ItemType
    {
        Button,
        Separator,
        Input
    }

    /// <summary>A toolbar item (also the grid's custom toolbar items).</summary>
    public class ItemModel
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public string TooltipText { get; set; }

        public string PrefixIcon { get; set; }

        public string SuffixIcon { get; set; }

        public string IconCss { get; set; }

        public string CssClass { get; set; }

        public string Align { get; set; }

        public ItemType Type { get; set; }

        public bool Disabled { get; set; }

        public bool Visible { get; set; } = true;

        public RenderFragment Template { get; set; }
    }

    public class ClickEventArgs
    {
        public ItemModel Item { get; set; }

        public bool Cancel { get; set; }
    }

    public class TabHeader
    {
        public string Text { get; set; }

        public string IconCss { get; set; }
    }

    public class AddEventArgs
    {
        public List<TabItem> AddedItems { get; set; }

        public bool Cancel { get; set; }
    }

    public class RemoveEventArgs
    {
        public int RemovedIndex { get; set; }

        public TabItem RemovedItem { get; set; }

        public bool Cancel { get; set; }
    }

    public class SelectEventArgs
    {
        public int SelectedIndex { get; set; }

        public int PreviousIndex { get; set; }

        public bool IsSwiped { get; set; }
    }

    public class SelectingEventArgs : SelectEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class DragEventArgs
    {
        public TabItem DraggedItem { get; set; }

        public int Index { get; set; }

        public bool Cancel { get; set; }
    }

    public interface ITabParent
    {
        void AddItem(TabItem item);
    }

    public class TabItems : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>A tab: made in code (new TabItem { ... }) or declared as a child of TabItems.</summary>
    public class TabItem : ComponentBase
    {
        [CascadingParameter] internal ITabParent Tab { get; set; }

        [Parameter] public string ID { get; set; }

        [Parameter] public TabHeader Header { get; set; }

        [Parameter] public RenderFragment HeaderTemplate { get; set; }

        [Parameter] public RenderFragment ContentTemplate { get; set; }

        [Parameter] public string Content { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public bool Visible { get; set; } = true;

        [Parameter] public string CssClass { get; set; }

        /// <summary>The tab's position, set by the tab control.</summary>
        public int TabIndex { get; set; }

        protected override void OnInitialized()
        {
            Tab?.AddItem(this);
        }
    }

    public class TabEvents : ComponentBase
    {
        [CascadingParameter] internal SfTab Tab { get; set; }

        [Parameter] public EventCallback<AddEventArgs> Added { get; set; }

        [Parameter] public EventCallback<AddEventArgs> Adding { get; set; }

        [Parameter] public EventCallback<RemoveEventArgs> Removing { get; set; }

        [Parameter] public EventCallback<RemoveEventArgs> Removed { get; set; }

        [Parameter] public EventCallback<SelectingEventArgs> Selecting { get; set; }

        [Parameter] public EventCallback<SelectEventArgs> Selected { get; set; }

        /// <summary>
        /// This stub never raises OnDragStart, Dragged or Created. Syncfusion raises them when a
        /// tab is dragged and when the control is created.
        /// </summary>
        [Parameter] public EventCallback<DragEventArgs> OnDragStart { get; set; }

        [Parameter] public EventCallback<DragEventArgs> Dragged { get; set; }

        [Parameter] public EventCallback<object> Created { get; set; }

        protected override void OnParametersSet()
        {
            if (Tab != null)
            {
                Tab.Events = this;
            }
        }
    }

    /// <summary>Tab headers as buttons; only the selected tab's content is rendered.</summary>
    public class SfTab : SfBaseComponent, ITabParent, IDisposable
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public int SelectedItem { get; set; }

        [Parameter] public EventCallback<int> SelectedItemChanged { get; set; }

        [Parameter] public ContentLoad LoadOn { get; set; }

        /// <summary>
        /// ShowCloseButton, AllowDragAndDrop, Height and Width are accepted but have no effect: the
        /// stub draws no close icons, allows no dragging and sets no size. Syncfusion does each of
        /// these.
        /// </summary>
        [Parameter] public bool ShowCloseButton { get; set; }

        [Parameter] public bool AllowDragAndDrop { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Width { get; set; }

        internal TabEvents Events { get; set; }

        public List<TabItem> Items { get; } = new List<TabItem>();

        void ITabParent.AddItem(TabItem item)
        {
            if (!Items.Contains(item))
            {
                item.TabIndex = Items.Count;
                Items.Add(item);
                StateHasChanged();
            }
        }

        private void Renumber()
        {
            for (var index = 0; index < Items.Count; index++)
            {
                Items[index].TabIndex = index;
            }
        }

        public async Task AddTab(List<TabItem> items, int index)
        {
            var args = new AddEventArgs { AddedItems = items };
            if (Events != null)
            {
                await Events.Adding.InvokeAsync(args);
            }
            if (args.Cancel)
            {
                return;
            }
            Items.InsertRange(Math.Max(0, Math.Min(index, Items.Count)), items);
            Renumber();
            if (Events != null)
            {
                await Events.Added.InvokeAsync(args);
            }
            await InvokeAsync(StateHasChanged);
        }

        public async Task RemoveTab(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                return;
            }
            var args = new RemoveEventArgs { RemovedIndex = index, RemovedItem = Items[index] };
            if (Events != null)
            {
                await Events.Removing.InvokeAsync(args);
            }
            if (args.Cancel)
            {
                return;
            }
            Items.RemoveAt(index);
            Renumber();
            if (SelectedItem >= Items.Count)
            {
                SelectedItem = Math.Max(0, Items.Count - 1);
            }
            if (Events != null)
            {
                await Events.Removed.InvokeAsync(args);
            }
            await InvokeAsync(StateHasChanged);
        }

        public TabItem GetTabItemById(string id)
        {
            return Items.FirstOrDefault(i => i.ID == id);
        }

        public async Task SelectAsync(int index)
        {
            var previous = SelectedItem;
            var selecting = new SelectingEventArgs { SelectedIndex = index, PreviousIndex = previous };
            if (Events != null)
            {
                await Events.Selecting.InvokeAsync(selecting);
            }
            if (selecting.Cancel)
            {
                return;
            }
            SelectedItem = index;
            await SelectedItemChanged.InvokeAsync(index);
            if (Events != null)
            {
                await Events.Selected.InvokeAsync(new SelectEventArgs { SelectedIndex = index, PreviousIndex = previous });
            }
            StateHasChanged();
        }

        public void Dispose()
        {
            Items.Clear();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-tab");
            builder.OpenComponent<CascadingValue<ITabParent>>(4);
            builder.AddComponentParameter(5, "Value", (ITabParent)this);
            builder.AddComponentParameter(6, "IsFixed", true);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(b =>
            {
                b.OpenComponent<CascadingValue<SfTab>>(0);
                b.AddComponentParameter(1, "Value", this);
                b.AddComponentParameter(2, "IsFixed", true);
                b.AddComponentParameter(3, "ChildContent", ChildContent);
                b.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "e-tab-header");
            foreach (var item in Items.Where(i => i.Visible))
            {
                var index = item.TabIndex;
                builder.OpenElement(12, "button");
                builder.SetKey(item);
                builder.AddAttribute(13, "type", "button");
                builder.AddAttribute(14, "id", item.ID);
                builder.AddAttribute(15, "class", index == SelectedItem ? "e-toolbar-item e-active" : "e-toolbar-item");
                builder.AddAttribute(16, "disabled", item.Disabled);
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(index)));
                if (item.HeaderTemplate != null)
                {
                    builder.AddContent(18, item.HeaderTemplate);
                }
                else
                {
                    builder.AddContent(19, item.Header?.Text);
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "e-content");
            foreach (var item in Items)
            {
                // Tabs loaded on demand render only while selected; the others keep their content.
                var selected = item.TabIndex == SelectedItem;
                // Here Demand keeps only the selected tab's content, and Dynamic, the default,
                // renders every tab hidden. In Syncfusion it is Dynamic that keeps only the
                // selected tab's content, while Demand keeps each tab's content once it has been
                // shown.
                if (!selected && LoadOn == ContentLoad.Demand)
                {
                    continue;
                }
                builder.OpenElement(22, "div");
                builder.SetKey(item);
                builder.AddAttribute(23, "class", "e-item");
                builder.AddAttribute(24, "style", selected ? null : "display:none");
                builder.AddContent(25, item.ContentTemplate);
                builder.AddContent(26, item.Content);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class SfToolbar : SfBaseComponent
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public List<ItemModel> Items { get; set; }

        [Parameter] public EventCallback<ClickEventArgs> Clicked { get; set; }

        [Parameter] public string Width { get; set; }

        internal List<ItemModel> Declared { get; } = new List<ItemModel>();

        internal Task ClickAsync(ItemModel item)
        {
            return Clicked.InvokeAsync(new ClickEventArgs { Item = item });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-toolbar");
            builder.OpenComponent<CascadingValue<SfToolbar>>(4);
            builder.AddComponentParameter(5, "Value", this);
            builder.AddComponentParameter(6, "IsFixed", true);
            builder.AddComponentParameter(7, "ChildContent", ChildContent);
            builder.CloseComponent();
            // Items given as a list render as plain text buttons that use only Text, CssClass,
            // TooltipText and Disabled, and the toolbar's Width is ignored. So a Separator item
            // shows as a button, unlike Syncfusion, which draws separators, icons, alignment and
            // templates.
            foreach (var item in (Items ?? new List<ItemModel>()).Where(i => i.Visible))
            {
                ToolbarItem.RenderItem(builder, this, item);
            }
            builder.CloseElement();
        }
    }

    public class ToolbarItems : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class ToolbarItem : ComponentBase
    {
        [CascadingParameter] internal SfToolbar Toolbar { get; set; }

        [Parameter] public string Id { get; set; }

        [Parameter] public string Text { get; set; }

        [Parameter] public string TooltipText { get; set; }

        [Parameter] public string PrefixIcon { get; set; }

        [Parameter] public string CssClass { get; set; }

        [Parameter] public ItemType Type { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public bool Visible { get; set; } = true;

        [Parameter] public RenderFragment Template { get; set; }

        [Parameter] public EventCallback<ClickEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }
            var item = new ItemModel { Id = Id, Text = Text, TooltipText = TooltipText, PrefixIcon = PrefixIcon, CssClass = CssClass, Type = Type, Disabled = Disabled, Template = Template };
            if (Template != null)
            {
                builder.AddContent(0, Template);
                return;
            }
            // A declared item also ignores PrefixIcon and Type and renders as a text button
            // whatever its Type. Syncfusion shows the icon and draws Separator and Input items as
            // such.
            builder.OpenElement(1, "button");
            builder.AddAttribute(2, "type", "button");
            builder.AddAttribute(3, "class", "e-btn " + CssClass);
            builder.AddAttribute(4, "title", TooltipText);
            builder.AddAttribute(5, "disabled", Disabled);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create(this, async () =>
            {
                await OnClick.InvokeAsync(new ClickEventArgs { Item = item });
                if (Toolbar != null)
                {
                    await Toolbar.ClickAsync(item);
                }
            }));
            builder.AddContent(7, Text);
            builder.CloseElement();
        }

        internal static void RenderItem(RenderTreeBuilder builder, SfToolbar toolbar, ItemModel item)
        {
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "e-btn " + item.CssClass);
            builder.AddAttribute(13, "title", item.TooltipText);
            builder.AddAttribute(14, "disabled", item.Disabled);
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create(toolbar, () => toolbar.ClickAsync(item)));
            builder.AddContent(16, item.Text);
            builder.CloseElement();
        }
    }

    /// <summary>Sections with a header; each opens and closes on a click of its header.</summary>
    public class SfAccordion : SfBaseComponent
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public List<AccordionItem> Items { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-accordion");
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }

    public class AccordionItems : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class AccordionItem : ComponentBase
    {
        [Parameter] public string Header { get; set; }

        [Parameter] public RenderFragment HeaderTemplate { get; set; }

        [Parameter] public RenderFragment ContentTemplate { get; set; }

        [Parameter] public string Content { get; set; }

        [Parameter] public bool Expanded { get; set; }

        [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Expanded ? "e-acrdn-item e-expand-state" : "e-acrdn-item");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "e-acrdn-header");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, () =>
            {
                Expanded = !Expanded;
                return ExpandedChanged.InvokeAsync(Expanded);
            }));
            builder.AddContent(5, Header);
            builder.AddContent(6, HeaderTemplate);
            builder.CloseElement();
            if (Expanded)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "e-acrdn-panel");
                builder.AddContent(9, ContentTemplate);
                builder.AddContent(10, Content);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}

// Stand-in for Syncfusion.Blazor.Buttons and .SplitButtons: SfButton, SfCheckBox, SfSwitch, SfChip/ChipItem
// and SfProgressButton as plain buttons and checkboxes that raise the click/change callbacks.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Buttons
{
    public class ChangeEventArgs<TChecked>
    {
        public TChecked Checked { get; set; }

        public object Event { get; set; }
    }

    public enum LabelPosition
    {
        After,
        Before
    }

    public enum IconPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public class SfButton : SfBaseComponent
    {
        [Parameter] public string Content { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public bool IsPrimary { get; set; }

        /// <summary>
        /// IsToggle is never read, so clicks do not switch an active state on and off as they do on
        /// Syncfusion's toggle buttons.
        /// </summary>
        [Parameter] public bool IsToggle { get; set; }

        [Parameter] public string IconCss { get; set; }

        [Parameter] public IconPosition IconPosition { get; set; }

        [Parameter] public string Type { get; set; } = "button";

        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "button", IsPrimary ? "e-btn e-primary" : "e-btn");
            builder.AddAttribute(4, "type", Type);
            builder.AddAttribute(5, "disabled", Disabled);
            if (OnClick.HasDelegate)
            {
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClickAsync));
            }
            // IconPosition is never read: the icon span always comes before the content, unlike
            // Syncfusion, which places the icon by that value.
            if (!string.IsNullOrEmpty(IconCss))
            {
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "e-btn-icon " + IconCss);
                builder.CloseElement();
            }
            builder.AddContent(9, Content);
            builder.AddContent(10, ChildContent);
            builder.CloseElement();
        }

        protected virtual Task HandleClickAsync(MouseEventArgs e)
        {
            return OnClick.InvokeAsync(e);
        }
    }

    /// <summary>A checkbox bound to a bool (or bool?) value.</summary>
    public class SfCheckBox<TChecked> : SfBaseComponent
    {
        [Parameter] public TChecked Checked { get; set; }

        [Parameter] public EventCallback<TChecked> CheckedChanged { get; set; }

        [Parameter] public Expression<Func<TChecked>> CheckedExpression { get; set; }

        [Parameter] public EventCallback<ChangeEventArgs<TChecked>> ValueChange { get; set; }

        [Parameter] public string Label { get; set; }

        [Parameter] public LabelPosition LabelPosition { get; set; }

        [Parameter] public bool Disabled { get; set; }

        /// <summary>
        /// EnableTriState and Value are never read: a null Checked renders unchecked and a change
        /// always yields true or false, where Syncfusion shows and cycles an indeterminate state.
        /// </summary>
        [Parameter] public bool EnableTriState { get; set; }

        [Parameter] public string Name { get; set; }

        [Parameter] public string Value { get; set; }

        protected virtual string RootClass => "e-checkbox-wrapper";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "label", RootClass);
            if (LabelPosition == LabelPosition.Before)
            {
                builder.AddContent(4, Label);
            }
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "type", "checkbox");
            builder.AddAttribute(7, "checked", IsChecked(Checked));
            builder.AddAttribute(8, "disabled", Disabled);
            builder.AddAttribute(9, "name", Name);
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            builder.CloseElement();
            if (LabelPosition == LabelPosition.After)
            {
                builder.AddContent(11, Label);
            }
            builder.CloseElement();
        }

        private static bool IsChecked(TChecked value)
        {
            return value is bool b && b;
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            var value = e.Value is bool b ? b : bool.TryParse(e.Value?.ToString(), out var parsed) && parsed;
            Checked = (TChecked)(object)value;
            await CheckedChanged.InvokeAsync(Checked);
            await ValueChange.InvokeAsync(new ChangeEventArgs<TChecked> { Checked = Checked, Event = e });
        }
    }

    /// <summary>The chip list: its ChipItems as labelled spans.</summary>
    public class SfChip : SfBaseComponent
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// EnableDelete is never read, so no delete icons are rendered, unlike Syncfusion's
        /// deletable chips.
        /// </summary>
        [Parameter] public bool EnableDelete { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-chip-list");
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }

    public class ChipItems : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class ChipItem : ComponentBase
    {
        [Parameter] public string Text { get; set; }

        [Parameter] public string Value { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "e-chip");
            builder.AddAttribute(2, "data-value", Value);
            builder.AddContent(3, Text);
            builder.CloseElement();
        }
    }
}

namespace Syncfusion.Blazor.Inputs
{
    /// <summary>A switch is a checkbox styled as a toggle.</summary>
    public class SfSwitch<TChecked> : Syncfusion.Blazor.Buttons.SfCheckBox<TChecked>
    {
        /// <summary>
        /// OnLabel and OffLabel are never rendered, unlike Syncfusion, which shows them on the
        /// switch.
        /// </summary>
        [Parameter] public string OnLabel { get; set; }

        [Parameter] public string OffLabel { get; set; }

        protected override string RootClass => "e-switch-wrapper";
    }
}

namespace Syncfusion.Blazor.SplitButtons
{
    /// <summary>A button that shows a spinner from its click until EndProgressAsync.</summary>
    public class SfProgressButton : Syncfusion.Blazor.Buttons.SfButton
    {
        private bool _inProgress;

        [Parameter] public bool EnableProgress { get; set; }

        /// <summary>
        /// EnableProgress and Duration are never read; Syncfusion ends the progress on its own
        /// after Duration, while this stub keeps it until EndProgressAsync is called.
        /// </summary>
        [Parameter] public int Duration { get; set; }

        public bool InProgress => _inProgress;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", _inProgress ? "e-progress-btn e-progress-active" : "e-progress-btn");
            builder.OpenRegion(2);
            base.BuildRenderTree(builder);
            builder.CloseRegion();
            builder.CloseElement();
        }

        protected override Task HandleClickAsync(MouseEventArgs e)
        {
            _inProgress = true;
            return base.HandleClickAsync(e);
        }

        public Task StartProgressAsync()
        {
            _inProgress = true;
            return InvokeAsync(StateHasChanged);
        }

        public Task EndProgressAsync()
        {
            _inProgress = false;
            return InvokeAsync(StateHasChanged);
        }
    }
}

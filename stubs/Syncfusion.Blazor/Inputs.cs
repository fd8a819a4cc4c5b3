// Stand-in for Syncfusion.Blazor.Inputs: SfTextBox and SfNumericTextBox as plain <input>/<textarea> elements,
// with the Input/ValueChange events and the InputType the code sets.
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Inputs
{
    public enum InputType
    {
        Text,
        Password,
        Email,
        Number,
        Tel,
        Url,
        Search
    }

    public class InputEventArgs
    {
        public string Value { get; set; }

        public string PreviousValue { get; set; }
    }

    public class ChangedEventArgs
    {
        public string Value { get; set; }

        public string PreviousValue { get; set; }

        public bool IsInteracted { get; set; }
    }

    public class ChangeEventArgs<TValue>
    {
        public TValue Value { get; set; }

        public TValue PreviousValue { get; set; }

        public bool IsInteracted { get; set; }
    }

    public class ValueChangeEventArgs<TValue>
    {
        public TValue Value { get; set; }

        public TValue PreviousValue { get; set; }
    }

    public class FocusInEventArgs
    {
        public string Value { get; set; }
    }

    public class FocusOutEventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>Base of the input stand-ins: label, placeholder and enabled state.</summary>
    public abstract class SfInputBase : SfBaseComponent
    {
        protected ElementReference Element;

        [Parameter] public string Placeholder { get; set; }

        [Parameter] public FloatLabelType FloatLabelType { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

        [Parameter] public bool Readonly { get; set; }

        /// <summary>
        /// The stub draws no clear button for ShowClearButton and ignores Width and TabIndex.
        /// Syncfusion, by contrast, shows a clear icon, sizes the component to Width and sets its
        /// tab index.
        /// </summary>
        [Parameter] public bool ShowClearButton { get; set; }

        [Parameter] public string Width { get; set; }

        [Parameter] public int TabIndex { get; set; }

        public ValueTask FocusAsync()
        {
            return Element.FocusAsync();
        }

        /// <summary>A floating label shows the placeholder above the box.</summary>
        protected void RenderLabel(RenderTreeBuilder builder, string label)
        {
            var text = label ?? (FloatLabelType != FloatLabelType.Never ? Placeholder : null);
            if (!string.IsNullOrEmpty(text))
            {
                builder.OpenElement(10, "label");
                builder.AddAttribute(11, "class", "e-float-text");
                builder.AddContent(12, text);
                builder.CloseElement();
            }
        }
    }

    public class SfTextBox : SfInputBase
    {
        [Parameter] public string Value { get; set; }

        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        [Parameter] public Expression<Func<string>> ValueExpression { get; set; }

        [Parameter] public EventCallback<InputEventArgs> Input { get; set; }

        [Parameter] public EventCallback<ChangedEventArgs> ValueChange { get; set; }

        [Parameter] public EventCallback<FocusInEventArgs> Focus { get; set; }

        [Parameter] public EventCallback<FocusOutEventArgs> Blur { get; set; }

        [Parameter] public bool Multiline { get; set; }

        [Parameter] public InputType Type { get; set; }

        [Parameter] public string Label { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-input-group e-textbox");
            RenderLabel(builder, Label);
            builder.OpenElement(20, Multiline ? "textarea" : "input");
            if (!Multiline)
            {
                builder.AddAttribute(21, "type", Type.ToString().ToLowerInvariant());
            }
            builder.AddAttribute(22, "class", "e-input");
            builder.AddAttribute(23, "value", Value);
            builder.AddAttribute(24, "placeholder", Placeholder);
            builder.AddAttribute(25, "disabled", !Enabled);
            builder.AddAttribute(26, "readonly", Readonly);
            builder.AddAttribute(27, "oninput", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnInputAsync));
            builder.AddAttribute(28, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            builder.AddAttribute(29, "onfocus", EventCallback.Factory.Create(this, () => Focus.InvokeAsync(new FocusInEventArgs { Value = Value })));
            builder.AddAttribute(30, "onblur", EventCallback.Factory.Create(this, () => Blur.InvokeAsync(new FocusOutEventArgs { Value = Value })));
            builder.AddElementReferenceCapture(31, e => Element = e);
            builder.CloseElement();
            builder.CloseElement();
        }

        private string _previous;

        private Task OnInputAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            _previous ??= Value;
            var text = e.Value?.ToString();
            return Input.InvokeAsync(new InputEventArgs { Value = text, PreviousValue = Value });
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            var previous = Value;
            Value = e.Value?.ToString();
            _previous = null;
            await ValueChanged.InvokeAsync(Value);
            await ValueChange.InvokeAsync(new ChangedEventArgs { Value = Value, PreviousValue = previous, IsInteracted = true });
        }
    }

    public class SfNumericTextBox<TValue> : SfInputBase
    {
        [Parameter] public TValue Value { get; set; }

        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

        [Parameter] public TValue Min { get; set; }

        [Parameter] public TValue Max { get; set; }

        [Parameter] public TValue Step { get; set; }

        [Parameter] public int? Decimals { get; set; }

        [Parameter] public string Format { get; set; }

        /// <summary>
        /// ShowSpinButton and Format are ignored here because the stub relies on the browser's own
        /// number input. Syncfusion draws its own spin buttons and formats the shown value with
        /// Format.
        /// </summary>
        [Parameter] public bool ShowSpinButton { get; set; } = true;

        /// <summary>
        /// The stub clamps to Min and Max whatever StrictMode is set to. Syncfusion keeps an
        /// out-of-range value when StrictMode is false.
        /// </summary>
        [Parameter] public bool StrictMode { get; set; } = true;

        [Parameter] public EventCallback<ChangeEventArgs<TValue>> ValueChange { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-input-group e-numerictextbox");
            RenderLabel(builder, null);
            builder.OpenElement(20, "input");
            builder.AddAttribute(21, "type", "number");
            builder.AddAttribute(22, "class", "e-input");
            builder.AddAttribute(23, "value", Text(Value));
            if (HasValue(Min))
            {
                builder.AddAttribute(24, "min", Text(Min));
            }
            if (HasValue(Max))
            {
                builder.AddAttribute(25, "max", Text(Max));
            }
            builder.AddAttribute(26, "step", HasValue(Step) ? Text(Step) : "any");
            builder.AddAttribute(27, "placeholder", Placeholder);
            builder.AddAttribute(28, "disabled", !Enabled);
            builder.AddAttribute(29, "readonly", Readonly);
            builder.AddAttribute(30, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            builder.AddElementReferenceCapture(31, e => Element = e);
            builder.CloseElement();
            builder.CloseElement();
        }

        private static bool HasValue(TValue value)
        {
            // A Min, Max or Step equal to the type's default counts as unset here. So a Min or Max
            // of zero is never enforced, and an unset or zero Step renders step "any". Syncfusion
            // applies a zero bound and steps by one by default.
            return value != null && !EqualityComparer<TValue>.Default.Equals(value, default);
        }

        private static string Text(TValue value)
        {
            return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            var previous = Value;
            var text = e.Value?.ToString();
            var type = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
            if (string.IsNullOrWhiteSpace(text))
            {
                Value = default;
            }
            else if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            {
                if (HasValue(Min) && number < Convert.ToDecimal(Min, CultureInfo.InvariantCulture))
                {
                    number = Convert.ToDecimal(Min, CultureInfo.InvariantCulture);
                }
                if (HasValue(Max) && number > Convert.ToDecimal(Max, CultureInfo.InvariantCulture))
                {
                    number = Convert.ToDecimal(Max, CultureInfo.InvariantCulture);
                }
                if (Decimals.HasValue)
                {
                    number = Math.Round(number, Decimals.Value);
                }
                Value = (TValue)Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            else
            {
                return;
            }
            await ValueChanged.InvokeAsync(Value);
            await ValueChange.InvokeAsync(new ChangeEventArgs<TValue> { Value = Value, PreviousValue = previous, IsInteracted = true });
        }
    }
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;
using Syncfusion.Blazor.Inputs;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// This component is a standalone numeric editor. It keeps no local state, so the value is read
    /// from the entry on every render.
    /// </summary>
    public class LookupTableNumericFieldControl : ComponentBase
    {
        /// <summary>
        /// The lookup entry containing the field value
        /// </summary>
        [Parameter]
        public LookupEntryDto? Entry { get; set; }

        /// <summary>
        /// The zero-based index of the field within the entry's values
        /// </summary>
        [Parameter]
        public int FieldIndex { get; set; }

        /// <summary>
        /// Whether this control should be read-only
        /// </summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Callback invoked when the numeric value changes
        /// </summary>
        [Parameter]
        public EventCallback<decimal> ValueChanged { get; set; }

        /// <summary>
        /// The field definition containing numeric metadata (min/max/decimals)
        /// </summary>
        [Parameter]
        public NumericFieldDefinitionDto? FieldDefinition { get; set; }

        protected decimal Value
        {
            get
            {
                // A missing entry or an unreadable value falls back to the field's minimum, or to
                // 0 when there is no definition.
                try
                {
                    return LookupTableValueConverter.GetFieldValue<decimal>(Entry, FieldIndex);
                }
                catch
                {
                    return FieldDefinition?.MinVal ?? 0;
                }
            }
        }

        protected async Task OnValueChanged(decimal value)
        {
            // Without an entry the change is dropped, and the parent is not notified.
            if (Entry != null)
            {
                // The entry is updated before the parent is notified.
                LookupTableValueConverter.SetFieldValue(Entry, FieldIndex, value);
                await ValueChanged.InvokeAsync(value);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Without an entry, a message renders in place of the numeric box.
            if (Entry != null)
            {
                builder.OpenComponent<SfNumericTextBox<decimal>>(0);
                builder.AddAttribute(1, "Value", Value);
                builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<decimal>(this, async value => await OnValueChanged(value)));
                // IsReadOnly makes the box read-only, and the definition's bounds apply; as in
                // Control, a maximum no greater than the minimum sets no upper bound.
                builder.AddAttribute(3, "Readonly", IsReadOnly);
                if (FieldDefinition != null)
                {
                    builder.AddAttribute(4, "Min", (decimal)FieldDefinition.MinVal);
                    if (FieldDefinition.MaxVal > FieldDefinition.MinVal) builder.AddAttribute(5, "Max", (decimal)FieldDefinition.MaxVal);
                }
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(4, "p");
                builder.AddContent(5, "Invalid field type");
                builder.CloseElement();
            }
        }
    }
}

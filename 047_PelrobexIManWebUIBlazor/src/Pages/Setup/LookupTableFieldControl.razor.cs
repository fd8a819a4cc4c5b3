/*
 * Renders one editor for a single value of a lookup entry, choosing the control from FieldType: a
 * text control for strings, a decimal control for numbers and a switch for check boxes.
 * BuildRenderTree wraps the fragment from GetChildContent. Each branch reads the current value
 * through a Get…Value helper and wires the control's change event to an OnValueChanged overload.
 * Those overloads write the new value into Entry at FieldIndex and then raise ValueChanged, so
 * Entry is already changed when the parent hears of it. The string and numeric controls appear
 * only when FieldDefinition is the matching definition class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// Component that renders the appropriate edit control for a lookup table field
    /// based on the field type (String, Numeric, Boolean)
    /// </summary>
    public class LookupTableFieldControl : ComponentBase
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
        /// The type of field (String, Numeric, Boolean)
        /// </summary>
        [Parameter]
        public DynamicFieldType FieldType { get; set; }

        /// <summary>
        /// The field definition containing type-specific metadata
        /// </summary>
        [Parameter]
        public object? FieldDefinition { get; set; }

        /// <summary>
        /// Callback invoked when the field value changes
        /// </summary>
        [Parameter]
        public EventCallback<object> ValueChanged { get; set; }

        /// <summary>
        /// Gets the component parameters dictionary for dynamic rendering
        /// </summary>
        protected Dictionary<string, object> ComponentParameters { get; } = new();

        /// <summary>
        /// Gets the control component type to render based on field type
        /// </summary>
        protected Type ComponentType => FieldType switch
        {
            DynamicFieldType.eStringFld => typeof(Control<string>),
            DynamicFieldType.eNumericFld => typeof(Control<decimal>),
            DynamicFieldType.eCheckBox => typeof(SfSwitch<bool>),
            _ => typeof(Control<string>)
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, GetChildContent());
        }

        private RenderFragment GetChildContent()
        {
            return builder =>
            {
                // The region gives this fragment its own sequence-number space, so the numbers
                // starting at 0 below don't clash with the caller's numbers.
                builder.OpenRegion(0);
                
                // A FieldType not listed here leaves the region empty.
                switch (FieldType)
                {
                    case DynamicFieldType.eStringFld:
                        // Without a StringFieldDefinitionDto nothing is rendered for a string
                        // field, because the length limit comes from that definition.
                        if (FieldDefinition is StringFieldDefinitionDto strDef)
                        {
                            builder.OpenComponent<Control<string>>(0);
                            builder.AddAttribute(1, nameof(Control<string>.Value), GetStringValue());
                            builder.AddAttribute(2, nameof(Control<string>.ValueChanged), 
                                EventCallback.Factory.Create<string>(this, async value => await OnValueChanged(value)));
                            builder.AddAttribute(3, nameof(Control<string>.IsReadOnly), IsReadOnly);
                            builder.AddAttribute(4, nameof(Control<string>.MaxLength), strDef.Length);
                            // The placeholder carries the limit: Length 40 gives "Enter text (max
                            // 40 characters)".
                            builder.AddAttribute(5, nameof(Control<string>.PlaceHolder), $"Enter text (max {strDef.Length} characters)");
                            builder.CloseComponent();
                        }
                        break;

                    case DynamicFieldType.eNumericFld:
                        // Without a NumericFieldDefinitionDto nothing is rendered, because the
                        // step and bounds come from it.
                        if (FieldDefinition is NumericFieldDefinitionDto numDef)
                        {
                            builder.OpenComponent<Control<decimal>>(0);
                            builder.AddAttribute(1, nameof(Control<decimal>.Value), GetNumericValue());
                            builder.AddAttribute(2, nameof(Control<decimal>.ValueChanged), 
                                EventCallback.Factory.Create<decimal>(this, async value => await OnValueChanged(value)));
                            builder.AddAttribute(3, nameof(Control<decimal>.IsReadOnly), IsReadOnly);
                            // The step is one unit in the last decimal place. Decimals 2 gives
                            // 10^-2 = 0.01, and Decimals 0 or below gives 1.
                            builder.AddAttribute(4, nameof(Control<decimal>.Step), numDef.Decimals > 0 ? (decimal?)Math.Pow(10, -numDef.Decimals) : 1m);
                            builder.AddAttribute(5, nameof(Control<decimal>.Min), (decimal?)numDef.MinVal);
                            builder.AddAttribute(6, nameof(Control<decimal>.Max), (decimal?)numDef.MaxVal);
                            builder.CloseComponent();
                        }
                        break;

                    case DynamicFieldType.eCheckBox:
                        // A check box needs no definition, so the switch is rendered whatever
                        // FieldDefinition holds. Read-only is passed as Disabled here.
                        builder.OpenComponent<SfSwitch<bool>>(0);
                        builder.AddAttribute(1, nameof(SfSwitch<bool>.Checked), GetBoolValue());
                        builder.AddAttribute(2, nameof(SfSwitch<bool>.Disabled), IsReadOnly);
                        builder.AddAttribute(3, nameof(SfSwitch<bool>.ValueChange), 
                            EventCallback.Factory.Create<Syncfusion.Blazor.Buttons.ChangeEventArgs<bool>>(this, async args => await OnValueChanged(args.Checked)));
                        builder.CloseComponent();
                        break;
                }
                
                builder.CloseRegion();
            };
        }

        private string? GetStringValue()
        {
            // With no entry this returns null. Any exception from the converter yields an empty
            // string instead.
            if (Entry == null) return null;
            try
            {
                return LookupTableValueConverter.GetFieldValue<string>(Entry, FieldIndex);
            }
            catch
            {
                return string.Empty;
            }
        }

        private decimal GetNumericValue()
        {
            if (Entry == null) return 0;
            try
            {
                return LookupTableValueConverter.GetFieldValue<decimal>(Entry, FieldIndex);
            }
            catch
            {
                // An unreadable value falls back to the definition's minimum, so MinVal 5 shows 5.
                // With no numeric definition it shows 0.
                return (FieldDefinition as NumericFieldDefinitionDto)?.MinVal ?? 0;
            }
        }

        private bool GetBoolValue()
        {
            // Having no entry and having an unreadable value both read as unchecked.
            if (Entry == null) return false;
            try
            {
                return LookupTableValueConverter.GetFieldValue<bool>(Entry, FieldIndex);
            }
            catch
            {
                return false;
            }
        }

        private async Task OnValueChanged(string? value)
        {
            // With no Entry the change is dropped and ValueChanged is not raised. The entry is
            // updated before the callback so the parent already sees the new value.
            if (Entry != null)
            {
                LookupTableValueConverter.SetFieldValue(Entry, FieldIndex, value);
                await ValueChanged.InvokeAsync(value);
            }
        }

        private async Task OnValueChanged(decimal value)
        {
            // Uses the same order as the string overload: store the decimal in the entry, then
            // notify.
            if (Entry != null)
            {
                LookupTableValueConverter.SetFieldValue(Entry, FieldIndex, value);
                await ValueChanged.InvokeAsync(value);
            }
        }

        private async Task OnValueChanged(bool value)
        {
            // Uses the same order again for the switch: store the bool, then notify.
            if (Entry != null)
            {
                LookupTableValueConverter.SetFieldValue(Entry, FieldIndex, value);
                await ValueChanged.InvokeAsync(value);
            }
        }
    }
}

/*
 * Supplies the lookup key's value for column KeyId as a decimal for a numeric text box, reading it
 * through LookupEntryValueConverter with the control's value type.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class NumericTextBoxFormControl : ComponentBase
    {
        [Parameter]
        public int KeyId { get; set; }

        [Parameter]
        public ControlValueType ControlValueType { get; set; }

        [Parameter]
        public LookupKeyDto LookupKey { get; set; }

        [Parameter]
        public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }

        protected decimal Value
        {
            get
            {
                // Any exception from the conversion yields 0 instead of breaking rendering.
                try
                {
                    return LookupEntryValueConverter.GetValue<decimal>(LookupKey, ControlValueType, KeyId);
                }
                catch (Exception)
                {
                    return decimal.Zero;
                }
            }
        }

        protected int Minimum { get; set; }

        protected int Maximum { get; set; }

        protected int DecimalPlaces { get; }

        protected string FormatString { get; }
    }
}

using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class TextBoxFormControl : ComponentBase
    {
        #region InputProperties

        /// <summary>
        /// The key id for key value pairs
        /// </summary>
        [Parameter]
        public int KeyId { get; set; }

        /// <summary>
        /// The type of value (string, int or bool)
        /// </summary>
        [Parameter]
        public ControlValueType ControlValueType { get; set; }

        /// <summary>
        /// Lookup Key Value - If passed then
        /// LookupKeyDefinition must also be set
        /// </summary>
        [Parameter]
        public LookupKeyDto LookupKey { get; set; } = null!;

        /// <summary>
        /// Lookup Key Definition - If passed then
        /// LookupKey must also be set
        /// </summary>
        [Parameter]
        public LookupKeyDefinitionDto LookupKeyDefinition { get; set; } = null!;
        #endregion

        /// <summary>
        /// Default limit of 50 characters, used until something sets a different length.
        /// </summary>
        protected int MaxLength { get; set; } = 50;

        protected string Value
        {
            get => LookupEntryValueConverter.GetValue<string>(LookupKey, ControlValueType, KeyId);
            set => LookupEntryValueConverter.SetValue(LookupKey, ControlValueType, KeyId, value);
        }

        /// <summary>
        /// Extra attributes gathered here can be splatted onto the rendered input.
        /// </summary>
        protected Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
    }
}

using FluentValidation;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public class MultiValuePicklistFormControl : FluxorComponent
    {
        private MultiValueFormControl MultiValueFormControl;
        [Inject]
        protected IState<MultiValueState> State { get; set; }

        [Inject]
        protected IDispatcher Dispatcher { get; set; }

        [Parameter]
        public int KeyId { get; set; }

        [Parameter]
        public LookupKeyDto LookupKey { get; set; }

        [Parameter]
        public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }

        [Parameter]
        public ControlValueType ControlValueType { get; set; }

        protected int MultiKeyId { get; set; }

        /// <summary>
        /// Multi-keys for the current key definition, read from Fluxor state on every access.
        /// </summary>
        protected IEnumerable<LookupMultiKeyDto> LookupMultiKeys
        {
            get
            {
                // A definition with no entry in state yields an empty array instead of null, so
                // callers can enumerate without a check.
                if (State.Value.LookupMultiKeys.TryGetValue(LookupKeyDefinition.Id, out var result))
                {
                    return result;
                }
                return new LookupMultiKeyDto[] { };
            }
        }
    }
}

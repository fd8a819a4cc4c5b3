using FluentValidation;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class MultiValuePicklistFormControl : FluxorComponent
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
        /// The multi-key sets, read from Fluxor state on every access (a set belongs to no key definition: any key
        /// column may take any set).
        /// </summary>
        protected IEnumerable<LookupMultiKeyDto> LookupMultiKeys => State.Value.MultiKeys;

        /// <summary>The set edited while none is picked; saving it adds it.</summary>
        private LookupMultiKeyDto NewMultiKey { get; set; } = new LookupMultiKeyDto();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            MultiKeyId = new[] { LookupKey.Key1MultiKey, LookupKey.Key2MultiKey, LookupKey.Key3MultiKey, LookupKey.Key4MultiKey, LookupKey.Key5MultiKey, LookupKey.Key6MultiKey }[KeyId - 1]?.Id ?? 0;
            Dispatcher.Dispatch(new FetchMultiValuesAction());
            // a new set, once stored, is the column's set; the next new one starts empty
            SubscribeToAction<AddMultiValueResult>(result => { NewMultiKey = new LookupMultiKeyDto(); SelectMultiKey(result.LookupMultiKey.Id); StateHasChanged(); });
        }

        /// <summary>
        /// Picks a set for the key column (KeyId 1 to 6) and reads its values; none picked leaves the column without one.
        /// </summary>
        protected void SelectMultiKey(int multiKeyId)
        {
            MultiKeyId = multiKeyId;
            var multiKey = LookupMultiKeys.FirstOrDefault(k => k.Id == multiKeyId);
            switch (KeyId)
            {
                case 1: LookupKey.Key1MultiKey = multiKey; break;
                case 2: LookupKey.Key2MultiKey = multiKey; break;
                case 3: LookupKey.Key3MultiKey = multiKey; break;
                case 4: LookupKey.Key4MultiKey = multiKey; break;
                case 5: LookupKey.Key5MultiKey = multiKey; break;
                case 6: LookupKey.Key6MultiKey = multiKey; break;
            }
            if (multiKey != null)
                Dispatcher.Dispatch(new FetchMultiValueAction { Id = multiKeyId });
        }
    }
}

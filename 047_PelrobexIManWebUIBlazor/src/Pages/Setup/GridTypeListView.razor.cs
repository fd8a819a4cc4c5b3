/*
 * Lists the lookup keys of the lookup being edited, and adds or updates them by dispatching Fluxor
 * actions rather than changing data directly. A new key takes its LookupId from the shared edit
 * state. Submitting dispatches an add or an update depending on whether the key already has an Id,
 * and then the edit item is cleared.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Syncfusion.Blazor.Lists;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class GridTypeListView : FluxorComponent
    {
        private ConfirmDialog<LookupKeyDto> DeleteDialog;
        private EditFormControl EditFormControl;
        private LookupKeyDefinitionsEditForm LookupKeyDefinitionsEditForm;
        private SfListView<LookupKeyDto> List;

        [Inject]
        protected IDispatcher Dispatcher { get; set; }

        [Inject]
        protected IState<Store.EditUseCase.EditState> EditState { get; set; }

        [Parameter] public int EditDepth { get; set; }

        [Parameter] public string[] Context { get; set; }

        public IEnumerable<LookupKeyDto> LookupKeys { get; set; }

        public bool HasChanged { get; set; }

        [Parameter] public LookupKeyDefinitionDto LookupKey1Definition { get; set; }
        [Parameter] public LookupKeyDefinitionDto LookupKey2Definition { get; set; }
        [Parameter] public LookupKeyDefinitionDto LookupKey3Definition { get; set; }
        [Parameter] public LookupKeyDefinitionDto LookupKey4Definition { get; set; }
        [Parameter] public LookupKeyDefinitionDto LookupKey5Definition { get; set; }
        [Parameter] public LookupKeyDefinitionDto LookupKey6Definition { get; set; }

        protected LookupKeyDto CurrentEditItem { get; set; }

        /// <summary>The definitions of the six key columns; a column with no definition (an empty one) is null.</summary>
        protected LookupKeyDefinitionDto[] Columns => new[] { LookupKey1Definition, LookupKey2Definition, LookupKey3Definition,
            LookupKey4Definition, LookupKey5Definition, LookupKey6Definition }.Select(d => d?.Id > 0 ? d : null).ToArray();

        /// <summary>
        /// Picks the minimum value of the numbered key. Any keyId other than 1 to 5, such as 0 or
        /// 7, falls through to Key6Min.
        /// </summary>
        protected static object KeyValue(LookupKeyDto key, int keyId) => keyId switch
        {
            1 => key.Key1Min, 2 => key.Key2Min, 3 => key.Key3Min, 4 => key.Key4Min, 5 => key.Key5Min, _ => key.Key6Min
        };

        /// <summary>
        /// Id is not set here, so OnSubmit dispatches an add as long as it stays 0.
        /// </summary>
        protected void OnClickAdd() => CurrentEditItem = new LookupKeyDto { LookupId = EditState.Value.LookupId };

        protected async Task OnEditConfirm(bool confirmed)
        {
            // Clearing happens only after the submit, because OnSubmit needs CurrentEditItem to
            // still be set.
            await OnSubmit();
            CurrentEditItem = null;
        }

        protected async Task OnSubmit()
        {
            // An Id of 0 marks a key that is not yet stored. CurrentEditItem must be non-null when
            // this runs.
            if (CurrentEditItem.Id == 0)
            {
                Dispatcher.Dispatch(new AddLookupKeyAction(CurrentEditItem));
            }
            else
            {
                Dispatcher.Dispatch(new UpdateLookupKeyAction(CurrentEditItem));
            }
 
            StateHasChanged();
            await Task.CompletedTask;
        }
    }
}

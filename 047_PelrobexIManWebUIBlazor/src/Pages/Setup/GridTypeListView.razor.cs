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

        protected async Task OnSubmit()
        {
            // An Id of zero marks an item not yet stored, so it is added; any other Id updates the
            // existing key. CurrentEditItem must be set before submit or this throws.
            if (CurrentEditItem.Id == 0)
            {
                // Dispatch only queues the store change; the store's update arrives later through
                // the injected state.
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

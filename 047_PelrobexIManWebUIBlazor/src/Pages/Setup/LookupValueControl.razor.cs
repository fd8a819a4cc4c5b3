/*
 * Edits one tier of a nested lookup-key tree whose data lives in the Fluxor EditState store.
 * EditDepth selects which list in LookupValueDefinitions this control shows and which slots of the
 * Context path lie above it. Selecting, saving and deleting values are dispatched as store
 * actions. The control itself holds only transient UI state: the item being edited, the delete
 * message and the dialog references. The Next and delete buttons open confirmation dialogs, and
 * the confirm handlers read the chosen item back from the dialog that was shown with it.
 */
using System.Threading.Tasks;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{    
    public partial class LookupValueControl
    {
        private LookupKeyDefinitionEditForm? LookupKeyDefinitionEditForm;
        private ConfirmDialog<LookupKeyDefinitionDto>? DeleteDialog;
        private LookupKeyDefinitionAddNewValue? LookupKeyDefinitionAddNewValue;
        private ConfirmDialog<string>? SaveDialog;
        private Pelrobex.Data.Model.Lookups.LookupKeyDefinitionDto? CurrentEditItem;

        [Microsoft.AspNetCore.Components.Inject]
        protected IState<EditState> EditState { get; set; } = null!;

        [Microsoft.AspNetCore.Components.Inject]
        protected IDispatcher Dispatcher { get; set; } = null!;
       [Microsoft.AspNetCore.Components.Inject]
        protected IDataManager DataManager { get; set; } = null!;

        [Microsoft.AspNetCore.Components.Parameter]
        public int EditDepth { get; set; }

        [Microsoft.AspNetCore.Components.Parameter]
        public Pelrobex.Data.Model.Lookups.LookupKeyDto LookupKey { get; set; } = null!;

        [Microsoft.AspNetCore.Components.Parameter]
        public int KeyId { get; set; }

        [Microsoft.AspNetCore.Components.Parameter]
        public ControlValueType ControlValueType { get; set; }

        protected bool IsLoading => EditState.Value.IsLoading;

        /// <summary>
        /// This returns the item being edited only when the context path has exactly EditDepth
        /// entries; at any other length it returns null.
        /// </summary>
        public LookupKeyDefinitionDto? LookupKeyDefinition => EditState.Value.Context.Length == EditDepth ? CurrentEditItem : null;

        /// <summary>
        /// Depth 1 has no parent. For depth 3, for example, this searches list index 1 for the
        /// definition whose LookupValue equals Context[1], and it yields null if none matches.
        /// </summary>
        protected LookupKeyDefinitionDto? ParentDefintionForLookupDefinitionEdit => EditDepth <= 1 ? null : EditState.Value.LookupValueDefinitions[EditDepth - 2].FirstOrDefault(k => k.LookupValue == EditState.Value.Context[EditDepth - 2]);

        protected int NextDepth => EditDepth + 1;

        /// <summary>
        /// Depths start at 1 but the lists start at index 0, so depth 1 reads index 0. A null list
        /// becomes an empty sequence.
        /// </summary>
        protected IEnumerable<LookupKeyDefinitionDto> Values => EditState.Value.LookupValueDefinitions[EditDepth - 1] ?? [];

        protected bool ShowRightHandPane { get; set; } = false;

        /// <summary>
        /// The form is invalid until its reference exists. A CatchAll key needs no value, while
        /// every other key type needs a LookupValue with a non-empty string form.
        /// </summary>
        protected bool LookupKeyFormValid => LookupKeyDefinitionEditForm is null ? false : LookupKeyDefinitionEditForm.LookupKeyDefinition.LookupKeyType == LookupKeyType.CatchAll ? true : !string.IsNullOrEmpty(LookupKeyDefinitionEditForm.LookupKeyDefinition.LookupValue?.ToString());

        protected bool IsEditing { get; } = false;

        protected string DeleteMesage { get; private set; } = string.Empty;

        protected async Task OnClickSelect(LookupKeyDefinitionDto item) =>
            Dispatcher.Dispatch(new SelectLookupValueAction(NextDepth, item.LookupValue?.ToString()));

        protected async Task OnClickNext(LookupKeyDefinitionDto item) =>
            SaveDialog?.Show(item.LookupValue?.ToString());

        /// <summary>
        /// The parent is the matching definition one tier up, falling back to the entry definition
        /// at depth 1 or when no match is found. KeyName is copied from the first value in this
        /// tier, or is empty if the tier has no values.
        /// </summary>
        protected async Task OnClickAdd() =>
            CurrentEditItem = new LookupKeyDefinitionDto { Parent = ParentDefintionForLookupDefinitionEdit ?? EditState.Value.EntryDefinition, AllowCatchAll = true, LookupId = EditState.Value.LookupId, LookupKeyType = LookupKeyType.Constant, KeyName = Values.FirstOrDefault()?.KeyName ?? string.Empty };

        protected async Task OnClickCancelLookupKeyEdit()
        {
            CurrentEditItem = null;
            await Task.CompletedTask;
        }

        protected async Task OnClickDeleteMenuItem(LookupKeyDefinitionDto item)
        {
            var context = EditState.Value.Context;
            // This builds the key path down to this tier, copying the context and then putting the
            // deleted value in the last slot. For example, at depth 2 with context [A], the keys
            // become [A, value].
            var keys = new string[EditDepth];
            Array.Copy(context, keys, Math.Min(EditDepth, context.Length));
            keys[EditDepth - 1] = item.LookupValue.ToString()!;

            // The answer decides which message the dialog shows. By default it is the plain text,
            // but if keys exist under this path it is a formatted warning naming the value.
            var result = await DataManager.HasKeys(item.LookupId, keys);

            DeleteMesage = BlazorUIRsrc.LOOKUPKEY_VALUE_DELETE_WO_DEF_OR_KEYS;

            if (result.HasKeys)
            {
                DeleteMesage = string.Format(BlazorUIRsrc.LOOKUPKEY_VALUE_DELETE_W_DEF_AND_KEYS, item.LookupValue, Environment.NewLine);
            }

            DeleteDialog?.Show(item);

        }

        protected async Task OnClickDeleteConfirm(bool delete)
        {
            if (delete)
            {
                Dispatcher.Dispatch(new Store.LookupKeyDefinitionDeleteFromParentAction(DeleteDialog!.Item));
            }
            await Task.CompletedTask;
        }

        protected async Task OnClickSaveConfirm(bool save)
        {
            if (save)
            {
                // When the user confirms, the selection is carried inside the save action; when
                // they decline, the selection is dispatched on its own.
                Dispatcher.Dispatch(new Store.SaveLookupKeysAction(new SelectLookupValueAction(NextDepth, SaveDialog!.Item)));
                return;
            }
            Dispatcher.Dispatch(new SelectLookupValueAction(NextDepth, SaveDialog!.Item));
        }

        protected async Task OnClickSave()
        {
            
            // An invalid form dispatches nothing and leaves the edit open. The form values are
            // copied onto CurrentEditItem so that the Parent set in OnClickAdd is kept.
            if (LookupKeyFormValid)
            {
                CurrentEditItem!.LookupKeyType = LookupKeyDefinitionEditForm!.LookupKeyDefinition.LookupKeyType;
                CurrentEditItem!.LookupValue = LookupKeyDefinitionEditForm!.LookupKeyDefinition.LookupValue;
                CurrentEditItem!.AllowCatchAll = LookupKeyDefinitionEditForm!.LookupKeyDefinition.AllowCatchAll;
                CurrentEditItem!.KeyName = LookupKeyDefinitionEditForm!.LookupKeyDefinition.KeyName;
                // the new value joins its tier, which is then sent (UpdateDefinitionsForValue) under the new value's parent (the entry at depth 1)
                Dispatcher.Dispatch(new Store.AddValueLookupKeyDefinitionsAction(EditDepth, CurrentEditItem!.Parent, CurrentEditItem));
                // Clearing the item makes LookupKeyDefinition return null again.
                CurrentEditItem = null;
            }
        }
    }
}

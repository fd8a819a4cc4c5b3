/*
 * Edits a chain of lookup key definitions held in the Fluxor EditLookupKeyDefinitionState and
 * shows them in an accordion that opens its last entry once the accordion is created. Deleting
 * takes two steps: ConfirmDeleteLookupKeyDefinition picks the warning text and opens the
 * confirmation dialog with the item, then DeleteAsync receives the user's answer and dispatches
 * the removal action for the item the dialog still holds. Visibility is switched off when the
 * definition list becomes empty.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;

using EditUseCase = Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
		public partial class LookupKeyDefinitionsEditForm : FluxorComponent
		{
				#region Fields --------------------------------------
				private Syncfusion.Blazor.Navigations.SfAccordion _lookupKeyDefinitionAccordion;
				#endregion Fields

				#region Infrastructure -------------------------------
				[Inject] private IDispatcher Dispatcher { get; set; } = default!;
				[Inject] protected IState<EditUseCase.EditState> EditState { get; set; } = default!;
				[Inject] private IState<EditLookupKeyDefinitionState> State { get; set; } = default!;
				#endregion Infrastructure

				#region Parameters ------------------------------------
				[Parameter] public LookupKeyDefinitionDto? ParentLookupKeyDefinition { get; set; }

				[Parameter] public int EditDepth { get; set; } = 0;
				#endregion Parameters

				#region Parameterised Properties ---------------------
				protected string EditContext => nameof(LookupKeyDefinitionDto);
				protected bool Visibility { get; set; } = false;
				/// <summary>
				/// True only when a last definition exists and its value type is not eBoolean; an
				/// empty list gives false instead of reaching Last().
				/// </summary>
				protected bool RequiresValue { get { return State.Value.EditLookupKeyDefinitions.LastOrDefault() != null && State.Value.EditLookupKeyDefinitions.Last().LookupKeyValueType != Pelrobex.Resources.IntManFieldTypeEnum.eBoolean; } }
				protected string DeleteMesage { get; set; } = BlazorUIRsrc.LOOKUPKEY_VALUE_DELETE_WO_DEF_OR_KEYS;
				protected int[] ExpandedIndices { get; set; } = new int[] { };

				#endregion Parameterised Properties

				#region Child Components
				private ConfirmDialog<LookupKeyDefinitionDto> DeleteDialog { get; set; } = default!;
				#endregion Child Components

				#region Event Handlers
				protected async void OnAccordionCreated()
				{
						if ((_lookupKeyDefinitionAccordion != null) && (_lookupKeyDefinitionAccordion.Items != null))
						{
								// Expands only the newest definition: with three definitions the
								// indices are {2}, and an empty list gives {-1}.
								ExpandedIndices = new int[] { State.Value.EditLookupKeyDefinitions.Count() - 1}; 
								StateHasChanged();
								await Task.CompletedTask;
						}
				}

				protected async void OnEditLookupKeyDefinitionsChanged()
				{
						if (State.Value.EditLookupKeyDefinitions.Any() == false)
						{
								Visibility = false;
						}
						await Task.CompletedTask;
				}
				#endregion Event Handlers

				protected async Task DeleteAsync(bool delete)
				{
						if (!delete) return;
						// Takes the item that DeleteDialog.Show stored, so
						// ConfirmDeleteLookupKeyDefinition must have opened the dialog first; a
						// declined dialog returns earlier without dispatching anything.
						Dispatcher.Dispatch(new Store.LookupKeyDefinitionDeleteFromParentAction(DeleteDialog.Item));
						await Task.CompletedTask;
				}

				protected async Task ConfirmDeleteLookupKeyDefinition(LookupKeyDefinitionDto item)
				{
						// True only if the item is in the state list by == comparison, is not
						// boolean-valued and has a further tier; only then is the stronger warning
						// naming the key shown.
						bool hasEntries = State.Value.EditLookupKeyDefinitions.Any(definition => ((definition == item)
								&& (definition.LookupKeyValueType != Pelrobex.Resources.IntManFieldTypeEnum.eBoolean) 
								&& (definition.HasFurtherTier)));

						// Reset on every call so a warning chosen for an earlier item does not
						// carry over.
						DeleteMesage = BlazorUIRsrc.LOOKUPKEY_VALUE_DELETE_WO_DEF_OR_KEYS;

						if (hasEntries)
						{
								DeleteMesage = string.Format(BlazorUIRsrc.LOOKUPKEY_NON_VALUE_DELETE_W_DEF_AND_KEYS, item.KeyName, Environment.NewLine);
						}

						DeleteDialog.Show(item);
						await Task.CompletedTask;
				}
		}
}

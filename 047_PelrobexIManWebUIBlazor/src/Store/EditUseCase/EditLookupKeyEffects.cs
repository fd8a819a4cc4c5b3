/*
 * Fluxor effects for editing tiered lookup keys: each one handles an action, reads the current
 * EditState, calls IDataManager to load, save or delete keys, and dispatches result actions for
 * the reducers. Effects chain through actions. Initialising requests the tier-1 definitions, a
 * definitions result leads to a key fetch or a clear, and a save can hand on a follow-up action.
 * State is read through EditState.Value when the effect runs, so it reflects reducers that have
 * already handled the action.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

public class EditLookupKeyEffects
{
	private readonly IDataManager _dataManager;
	private readonly NavigationManager _navigationManager;

	public EditLookupKeyEffects(IDataManager dataManager, NavigationManager navigationManager, IState<EditState> editState)
	{
	    _dataManager = dataManager;
	    _navigationManager = navigationManager;
	    EditState = editState;
	}
	private IState<EditState> _editState;

	protected IState<EditState> EditState { get; set; } = null!;

	[EffectMethod]
	public async Task HandleLookupKeysDefinitionChangesResult(LookupKeyDefinitionChangesResult action, IDispatcher dispatcher)
	{
		// Re-sends the keys already held in state with the flag set to true, without calling the
		// data manager.
		dispatcher.Dispatch(new FetchLookupKeysResult(EditState.Value.EditDepth, EditState.Value.LookupKeys.ToList(), true));
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleFetchLookupKeysAction(ClearLookupKeysAction action, IDispatcher dispatcher)
	{
		// An empty list at the action's depth empties the key list.
		dispatcher.Dispatch(new FetchLookupKeysResult(action.EditDepth, new List<LookupKeyDto>(), false));
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleFetchLookupKeysAction(FetchLookupKeysAction action, IDispatcher dispatcher)
	{
		// Only the depth comes from the action; the lookup id and context path come from the
		// current state.
		var keys = await _dataManager.GetKeys(EditState.Value.LookupId, EditState.Value.Context);
		dispatcher.Dispatch(new FetchLookupKeysResult(action.EditDepth, keys, false));
	}

	[EffectMethod]
	public async Task HandleGetNextLookupKeyDefinitionsResult(GetNextLookupKeyDefinitionsResult action, IDispatcher dispatcher)
	{
		// The definitions result is dispatched before the follow-up, so its reducer runs first; a
		// value tier clears the keys, and any other tier loads them.
		dispatcher.Dispatch(new LookupValueEditActionResult(action.GetNextKeysResult, action.EditDepth));
		if (!action.GetNextKeysResult.IsLookupValueResult)
		{
			dispatcher.Dispatch(new FetchLookupKeysAction(action.EditDepth));
		}
		else
		{
			dispatcher.Dispatch(new ClearLookupKeysAction(action.EditDepth));
		}
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleInitialiseTieredLookupAction(InitialiseTieredLookupAction action, IDispatcher dispatcher)
	{
		// The save is awaited, so SaveLookupKeysResult is dispatched before tier 1 is requested.
		if (action.SaveChanges)
		{
			var saveLookupKeys = await SaveLookupKeys();
			dispatcher.Dispatch(new SaveLookupKeysResult(saveLookupKeys));
		}
		dispatcher.Dispatch(new GetNextLookupKeyDefinitionsAction(action.LookupDefinition, 1));
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleLookupKeyDefinitionDeleteFromParentAction(LookupKeyDefinitionDeleteFromParentAction action, IDispatcher dispatcher)
	{
		// The server removes the parent's definitions and returns the distinct key names, which
		// travel with the parent in the result action.
		var keysToDelete =
			await _dataManager.LookupKeyDefinitionDeleteFromParent(new LookupKeyDefinitionDeleteFromParentDto
			{
				LookupId = EditState.Value.LookupId,
				ParentDefinition = action.ParentDefintion,
			});

		var definitionUpdateAction = new LookupKeyDefinitionDeleteFromParentResultAction(action.ParentDefintion, keysToDelete.DistinctKeyNames);

		dispatcher.Dispatch(definitionUpdateAction);
	}

	[EffectMethod]
	public async Task HandleSaveLookupKeysAction(SaveLookupKeysAction action, IDispatcher dispatcher)
	{
		var saveLookupKeys = await SaveLookupKeys();
		dispatcher.Dispatch(new SaveLookupKeysResult(saveLookupKeys));
		// A caller-supplied NextAction replaces the default, which puts the keys returned by the
		// save into the list at the current depth.
		if (action.NextAction is not null)
		{
			dispatcher.Dispatch(action.NextAction);
		}
		else
		{
			dispatcher.Dispatch(new FetchLookupKeysResult(EditState.Value.EditDepth, saveLookupKeys, false));
		}

		await Task.CompletedTask;
	}

	private async Task<List<LookupKeyDto>> SaveLookupKeys()
	{
		// Sends every pending batch entry held in state, scoped by lookup id and context.
		var request = new UpdateLookupKeysRequest()
		{
			LookupId = EditState.Value.LookupId,
			LookupKeyContext = EditState.Value.Context,
			LookupKeyBatchEntries = EditState.Value.PendingUpdates,
		};

		return await _dataManager.UpdateKeys(request);
	}

	/// <summary>
	/// For example, at depth 3 this searches tier index 1 for the first definition whose value text
	/// equals SelectedValue; First throws if none matches.
	/// </summary>
	[EffectMethod]
	public async Task HandleSelectLookupValueAction(SelectLookupValueAction action, IDispatcher dispatcher)
	{
		// The next level is the one under the value selected in the tier above it.
		dispatcher.Dispatch(new GetNextLookupKeyDefinitionsAction(EditState.Value.LookupValueDefinitions[action.EditDepth - 2]
			.First(value => value.LookupValue?.ToString() == action.SelectedValue), action.EditDepth));
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleRefreshLookupKeysAction(RefreshLookupKeysAction action, IDispatcher dispatcher)
	{
		dispatcher.Dispatch(new FetchLookupKeysResult(EditState.Value.EditDepth, EditState.Value.LookupKeys.ToList(), true));
		await Task.CompletedTask;
	}

	[EffectMethod]
	public async Task HandleSaveKeysAndNavigateAwayAction(SaveKeysAndNavigateAwayAction action, IDispatcher dispatcher)
	{
		// The save is awaited before unloading and navigating; its returned keys are not
		// dispatched.
		await SaveLookupKeys();
		dispatcher.Dispatch(new UnloadForNavigateAwayAction());
		// Both flags false: no forced full reload, and the target adds a history entry instead of
		// replacing one.
		_navigationManager.NavigateTo(action.NavigationTarget, false, false);
		await Task.CompletedTask;
	}
}

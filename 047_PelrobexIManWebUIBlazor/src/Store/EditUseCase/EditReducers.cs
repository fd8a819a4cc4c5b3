using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// How the tiered lookup edit state changes with the actions of the edit screen: depth 1 is the tier under the
/// lookup's entry definition; selecting a value at a tier adds it to the context and loads the tier below.
/// </summary>
public static class EditReducers
{
	[ReducerMethod]
	public static EditState ReduceInitialiseTieredLookupAction(EditState state, InitialiseTieredLookupAction action) =>
		state.With(isLoading: true);

	/// <summary>Depth 1 starts the lookup afresh (its pending keys were saved or dropped before).</summary>
	[ReducerMethod]
	public static EditState ReduceGetNextLookupKeyDefinitionsAction(EditState state, GetNextLookupKeyDefinitionsAction action) =>
		action.EditDepth != 1
			? state.With(isLoading: true)
			: new EditState(true, 0, action.ParentDefintion, [], EditState.Initial.LookupValueDefinitions, [], new List<LookupKeyBatchUpdateEntryDto>())
				{ LookupId = action.ParentDefintion.LookupId };

	[ReducerMethod]
	public static EditState ReduceSelectLookupValueAction(EditState state, SelectLookupValueAction action) =>
		state.With(isLoading: true, keyDefinitions: [], lookupKeys: [], pendingUpdates: new List<LookupKeyBatchUpdateEntryDto>(), hasChanges: false,
			context: state.Context.Take(action.EditDepth - 2).Append(action.SelectedValue).ToArray(),
			lookupValueDefinitions: state.LookupValueDefinitions.Select((values, index) => index < action.EditDepth - 1 ? values : []).ToArray());

	/// <summary>The tier at the action's depth holds values, or (otherwise) the key definitions of the key tier.</summary>
	[ReducerMethod]
	public static EditState ReduceLookupValueEditActionResult(EditState state, LookupValueEditActionResult action) =>
		action.GetNextKeysResult.IsLookupValueResult
			? state.With(isLoading: false, editDepth: action.EditDepth, keyDefinitions: [],
				lookupValueDefinitions: state.LookupValueDefinitions.Select((values, index) => index == action.EditDepth - 1 ? action.GetNextKeysResult.LookupKeyDefinitions : values).ToArray())
			: state.With(isLoading: false, editDepth: action.EditDepth, keyDefinitions: action.GetNextKeysResult.LookupKeyDefinitions);

	[ReducerMethod(typeof(FetchLookupKeysAction))]
	public static EditState ReduceFetchLookupKeysAction(EditState state) => state.With(isLoading: true);

	/// <summary>Keys read from (or saved to) the server leave nothing pending.</summary>
	[ReducerMethod]
	public static EditState ReduceFetchLookupKeysResult(EditState state, FetchLookupKeysResult action) =>
		state.With(isLoading: false, lookupKeys: action.LookupKeys, hasChanges: action.HasChanges,
			pendingUpdates: action.HasChanges ? state.PendingUpdates : new List<LookupKeyBatchUpdateEntryDto>());

	[ReducerMethod]
	public static EditState ReduceSaveLookupKeysResult(EditState state, SaveLookupKeysResult action) =>
		state.With(lookupKeys: action.LookupKeys, hasChanges: false, pendingUpdates: new List<LookupKeyBatchUpdateEntryDto>());

	[ReducerMethod]
	public static EditState ReduceAddLookupKeyAction(EditState state, AddLookupKeyAction action) =>
		Pending(state.LookupKeys.Contains(action.LookupKey) ? state : state.With(lookupKeys: state.LookupKeys.Append(action.LookupKey).ToList()),
			action.LookupKey, LookupKeyBatchUpdateEntryType.AddUpdate);

	[ReducerMethod]
	public static EditState ReduceUpdateLookupKeyAction(EditState state, UpdateLookupKeyAction action) =>
		Pending(state.With(lookupKeys: state.LookupKeys.Select(k => k.Id == action.LookupKey.Id ? action.LookupKey : k).ToList()),
			action.LookupKey, LookupKeyBatchUpdateEntryType.AddUpdate);

	/// <summary>A key not yet stored (Id 0) only leaves the pending list; a stored one is deleted with the next save.</summary>
	[ReducerMethod]
	public static EditState ReduceDeleteLookupKeyAction(EditState state, DeleteLookupKeyAction action)
	{
		var removed = state.With(lookupKeys: state.LookupKeys.Where(k => k != action.LookupKey).ToList());
		return action.LookupKey.Id == 0
			? removed.With(pendingUpdates: state.PendingUpdates.Where(p => p.LookupKey != action.LookupKey).ToList())
			: Pending(removed, action.LookupKey, LookupKeyBatchUpdateEntryType.Delete);
	}

	/// <summary>One pending entry a key: the latest change of a key replaces its earlier one.</summary>
	private static EditState Pending(EditState state, LookupKeyDto key, LookupKeyBatchUpdateEntryType type) =>
		state.With(hasChanges: true, pendingUpdates: state.PendingUpdates.Where(p => p.LookupKey != key)
			.Append(new LookupKeyBatchUpdateEntryDto { LookupKey = key, LookupKeyBatchUpdateEntryType = type }).ToList());

	[ReducerMethod(typeof(UnloadForNavigateAwayAction))]
	public static EditState ReduceUnloadForNavigateAwayAction(EditState state) => EditState.Initial;

	/// <summary>The new value is added to its tier before the tier is sent (UpdateDefinitionsForValue).</summary>
	[ReducerMethod]
	public static EditState ReduceAddValueLookupKeyDefinitionsAction(EditState state, AddValueLookupKeyDefinitionsAction action) =>
		WithValues(state.With(isLoading: true), action.EditDepth, state.LookupValueDefinitions[action.EditDepth - 1].Append(action.LookupKeyDefinition).ToList());

	[ReducerMethod]
	public static EditState ReduceAddValueLookupKeyDefinitionsResult(EditState state, AddValueLookupKeyDefinitionsResult action) =>
		WithValues(state.With(isLoading: false), action.EditDepth, action.UpdatedDefinitions);

	/// <summary>A deleted value leaves its tier; when it was the selected one, the tiers below it go too.</summary>
	[ReducerMethod]
	public static EditState ReduceLookupKeyDefinitionDeleteFromParentResultAction(EditState state, LookupKeyDefinitionDeleteFromParentResultAction action)
	{
		var depth = Array.FindIndex(state.LookupValueDefinitions, values => values.Any(v => v.Id == action.ParentDefintion.Id)) + 1;
		if (depth == 0) return state;
		var remaining = WithValues(state, depth, state.LookupValueDefinitions[depth - 1].Where(v => v.Id != action.ParentDefintion.Id).ToList());
		return state.Context.Length < depth || state.Context[depth - 1] != action.ParentDefintion.LookupValue?.ToString()
			? remaining
			: remaining.With(editDepth: depth, context: state.Context.Take(depth - 1).ToArray(), keyDefinitions: [], lookupKeys: [],
				lookupValueDefinitions: remaining.LookupValueDefinitions.Select((values, index) => index < depth ? values : []).ToArray());
	}

	private static EditState WithValues(EditState state, int editDepth, IEnumerable<LookupKeyDefinitionDto> values) =>
		state.With(lookupValueDefinitions: state.LookupValueDefinitions.Select((v, index) => index == editDepth - 1 ? values : v).ToArray());
}

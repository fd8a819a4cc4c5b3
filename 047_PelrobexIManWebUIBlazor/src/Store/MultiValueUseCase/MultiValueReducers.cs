using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

/// <summary>
/// Keeps the multi-key sets the effects fetch and save: the list of headers, and each set read or stored in place of
/// its header (a new set is appended under the id the server gave it).
/// </summary>
public static class MultiValueReducers
{
	[ReducerMethod]
	public static MultiValueState ReduceFetchMultiKeysResult(MultiValueState state, FetchMultiKeysResult action) =>
		state with { MultiKeys = action.MultiKeyDtos };

	[ReducerMethod]
	public static MultiValueState ReduceFetchMultiValueResult(MultiValueState state, FetchMultiValueResult action) => Merge(state, action.LookupMultiKey);

	[ReducerMethod]
	public static MultiValueState ReduceAddMultiValueResult(MultiValueState state, AddMultiValueResult action) => Merge(state, action.LookupMultiKey);

	[ReducerMethod]
	public static MultiValueState ReduceUpdateMultiValueResult(MultiValueState state, UpdateMultiValueResult action) => Merge(state, action.LookupMultiKey);

	private static MultiValueState Merge(MultiValueState state, LookupMultiKeyDto lookupMultiKey)
	{
		var multiKeys = new List<LookupMultiKeyDto>(state.MultiKeys);
		var index = multiKeys.FindIndex(k => k.Id == lookupMultiKey.Id);
		if (index >= 0)
			multiKeys[index] = lookupMultiKey;
		else
			multiKeys.Add(lookupMultiKey);
		return state with { MultiKeys = multiKeys };
	}
}

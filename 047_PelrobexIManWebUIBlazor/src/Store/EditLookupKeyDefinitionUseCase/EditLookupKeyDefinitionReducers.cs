/*
 * Fluxor reducers return new state copies through with-expressions, leaving the incoming state
 * untouched. Fetch actions set IsLoading, and their results clear it.
 */
using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;

public static class EditLookupKeyDefinitionReducers
{
    [ReducerMethod]
    public static EditLookupKeyDefinitionState ReduceGetNextLookupKeyDefinitionsResult(EditLookupKeyDefinitionState state, GetNextLookupKeyDefinitionsResult action)
    {
        // Copies the list first, so the list in the previous state is not modified.
        List<LookupKeyDefinitionDto> lookupKeyDefinitions = new List<LookupKeyDefinitionDto>(state.LookupKeyDefinitions);

        foreach (LookupKeyDefinitionDto lookupKeyDefinition in action.GetNextKeysResult.LookupKeyDefinitions)
        {
            // Merges by Id, replacing a match in place and appending anything new; state [1, 2]
            // plus result [2, 3] gives [1, 2 (new), 3].
            int index = lookupKeyDefinitions.FindIndex(x => x.Id == lookupKeyDefinition.Id);
            if (index >= 0)
            {
                lookupKeyDefinitions[index] = lookupKeyDefinition;
            }
            else
            {
                lookupKeyDefinitions.Add(lookupKeyDefinition);
            }
        }

        // DistinctKeys is replaced outright, not merged with the old keys.
        return state with { IsLoading = false, LookupKeyDefinitions = lookupKeyDefinitions, DistinctKeys = action.DistinctKeyNames };
    }

    [ReducerMethod(typeof(FetchTieredLookupsAction))]
    public static EditLookupKeyDefinitionState ReduceFetchTieredLookupsAction(EditLookupKeyDefinitionState state) => state with { IsLoading = true };

    /// <summary>
    /// EntryDefinitions is replaced wholesale, not merged.
    /// </summary>
    [ReducerMethod]
    public static EditLookupKeyDefinitionState ReduceFetchTieredLookupsResult(EditLookupKeyDefinitionState state, FetchTieredLookupsResult action) =>
        state with { IsLoading = false, EntryDefinitions = action.LookupKeyDefinitions };
}

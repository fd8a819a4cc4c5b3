/*
 * Fluxor effects fetch and save lookup key definitions through IDataManager, then dispatch result
 * actions carrying the returned data. Requests are built partly from the action and partly from
 * the current EditState and EditLookupKeyDefinitionState, read through injected IState at the
 * moment the effect runs. For value-type keys, the fetch-for-edit path reads the definitions
 * already in EditState instead of calling the server. Add and save of value definitions share one
 * request builder and differ only in the result action they dispatch.
 */
using Fluxor;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;

public class EditLookupKeyDefinitionEffects
{
    private readonly IDataManager _dataManager;
    private readonly IState<EditState> _editState;
    private readonly IState<EditLookupKeyDefinitionState> _lookupKeyDefinitionState;

    public EditLookupKeyDefinitionEffects(IDataManager dataManager, IState<EditState> editState, IState<EditLookupKeyDefinitionState> lookupKeyDefinitionState)
    {
        _dataManager = dataManager;
        _editState = editState;
        _lookupKeyDefinitionState = lookupKeyDefinitionState;
    }

    /// <summary>
    /// Chains the ordered list into a single child-to-parent linked object and returns the last,
    /// deepest link; for [A, B, C] it gives a clone of A, then B.Parent = that clone, then C.Parent
    /// = B's clone, and returns C's clone. Parent is set on the list element itself before cloning,
    /// so the link reaches the returned object only if Clone carries Parent across. An empty list
    /// returns null.
    /// </summary>
    private LookupKeyDefinitionDto CreateHierarchicalKeyDefinition(List<LookupKeyDefinitionDto> lookupKeyDefinitions)
    {
        LookupKeyDefinitionDto? editDefinitionDto = null;
        foreach (LookupKeyDefinitionDto orderedKeyDefinition in lookupKeyDefinitions)
        {
            if (editDefinitionDto == null)
            {
                editDefinitionDto = orderedKeyDefinition.Clone();
            }
            else
            {
                orderedKeyDefinition.Parent     = editDefinitionDto;
                editDefinitionDto               = orderedKeyDefinition.Clone();
            }
        }
        
        return editDefinitionDto;
    }

    [EffectMethod]
    public async Task HandleGetNextLookupKeyDefinitionsAction(GetNextLookupKeyDefinitionsAction action, IDispatcher dispatcher)
    {
        // The request takes its LookupId from the parent definition, and EditDepth is echoed back
        // unchanged in the result action.
        GetNextKeysResult result = await _dataManager.GetNextKeyDefinitions(new GetNextKeyRequest{ LookupId = action.ParentDefintion.LookupId, ParentDefintion = action.ParentDefintion });
        dispatcher.Dispatch(new GetNextLookupKeyDefinitionsResult(result, action.EditDepth, result.DistinctKeyNames));
    }

    [EffectMethod]
    public async Task HandleFetchTieredLookupsAction(FetchTieredLookupsAction action, IDispatcher dispatcher)
    {
        List<LookupKeyDefinitionDto> lookupKeyDefinitions = await _dataManager.GetEntryDefinitions();
        dispatcher.Dispatch(new FetchTieredLookupsResult(lookupKeyDefinitions));
    }

    [EffectMethod]
    public async Task HandleValueLookupKeyDefinitionsForEditAction(GetNextLookupKeyDefinitionsForEditAction action, IDispatcher dispatcher)
    {
        GetNextKeysResult result = null;
        
        // Value-type parents use EditDepth as a 1-based index into LookupValueDefinitions, so
        // depth 1 reads index 0. A null LookupValueDefinitions gives an empty list, and ToList
        // copies the entry so later additions do not touch state.
        if (action.ParentDefintion.LookupKeyType == LookupKeyType.Value)
        {
            result = new GetNextKeysResult
            {
                IsLookupValueResult   = true,
                ParentDefinition      = action.ParentDefintion,
                LookupKeyDefinitions  = _editState.Value.LookupValueDefinitions?[action.EditDepth - 1].ToList() ?? new List<LookupKeyDefinitionDto>(),
            };
        }
        else
        {
            // Other key types go to the server, and the parent is inserted at position 0 so the
            // edit list always starts with it.
            result = await _dataManager.GetNextKeyDefinitions(new GetNextKeyRequest { LookupId = action.ParentDefintion.LookupId, ParentDefintion = action.ParentDefintion });
            result.LookupKeyDefinitions.Insert(0, action.ParentDefintion);
        }

        // An empty result gets one blank definition, so the edit result always has at least one
        // row.
        if (result.LookupKeyDefinitions.Count == 0)
        {
            result.LookupKeyDefinitions.Add(new LookupKeyDefinitionDto());
        }
        
        dispatcher.Dispatch(new GetNextLookupKeyDefinitionsForEditResult(result.IsLookupValueResult, result.LookupKeyDefinitions, action.EditDepth));
    }

    [EffectMethod]
    public async Task HandleSaveNonValueLookupKeyDefinitionsAction(SaveNonValueLookupKeyDefinitionsAction action, IDispatcher dispatcher)
    {
        // LookupId comes from EditState, while the hierarchy is built from the ordered
        // EditLookupKeyDefinitions held in this feature's state.
        UpdateNonValueLookupKeyDefinitionsRequest request = new UpdateNonValueLookupKeyDefinitionsRequest
            { LookupId = _editState.Value.LookupId, DeepestChild = CreateHierarchicalKeyDefinition(_lookupKeyDefinitionState.Value.EditLookupKeyDefinitions) };
        UpdateLookupKeyDefinitionsResult lookupKeyDefinitions = await _dataManager.UpdateNonValueDefinitions(request);

        dispatcher.Dispatch(new SaveLookupKeyDefinitionsResult(lookupKeyDefinitions.LookupKeyDefinitions, action.EditDepth, lookupKeyDefinitions.DistinctKeyNames));
    }

    [EffectMethod]
    public async Task HandleAddValueLookupKeyDefinitionsAction(AddValueLookupKeyDefinitionsAction action, IDispatcher dispatcher)
    {
        UpdateLookupKeyDefinitionsResult result = await UpdateLookupKeyDefinitions(action.EditDepth, action.ParentDefintion);
        dispatcher.Dispatch(new AddValueLookupKeyDefinitionsResult(result.LookupKeyDefinitions, action.EditDepth, result.DistinctKeyNames));
    }

    [EffectMethod]
    public async Task HandleSaveValueLookupKeyDefinitionsAction(SaveValueLookupKeyDefinitionsAction action, IDispatcher dispatcher)
    {
        UpdateLookupKeyDefinitionsResult result = await UpdateLookupKeyDefinitions(action.EditDepth, action.ParentDefintion);
        dispatcher.Dispatch(new SaveLookupKeyDefinitionsResult(result.LookupKeyDefinitions, action.EditDepth, result.DistinctKeyNames));
    }

    private async Task<UpdateLookupKeyDefinitionsResult> UpdateLookupKeyDefinitions(int editDepth, LookupKeyDefinitionDto? parentDefinition)
    {
        // editDepth is 1-based here as well, but unlike the fetch-for-edit path this does not fall
        // back when LookupValueDefinitions is null.
        UpdateValueLookupKeyDefinitionsRequest request = new UpdateValueLookupKeyDefinitionsRequest { LookupId = _editState.Value.LookupId, 
                                                      ParentLookupKeyDefinition = parentDefinition, 
                                                      LookupKeyDefinitions = _editState.Value.LookupValueDefinitions[editDepth - 1].ToList() };
        return await _dataManager.UpdateValueDefinitions(request);
    }
}

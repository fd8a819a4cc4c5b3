/*
 * Serves the lookup editor's IDataManager calls from in-process state rather than a remote source.
 * Key and definition calls go to EditEditState, and multi-key record calls go to
 * MultiValueUseCase.MVState. The MVState calls are synchronous, so they are wrapped in
 * Task.FromResult to fit the async interface.
 */
#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store;

public class LocalDataStore : IDataManager
{
    public async Task<List<LookupKeyDefinitionDto>> GetEntryDefinitions()
    {
        return await EditEditState.GetEntryDefinitions();
    }

    public async Task<List<LookupKeyDto>> GetKeys(string lookupId, string[] lookupKeyContext)
    {
        return await EditEditState.GetKeys(lookupId, lookupKeyContext);
    }

    public async Task<LookupMultiKeyDto?> GetMultiKeyDto(int id)
    {
        // Hands back what Clone returns rather than the object MVState holds.
        return await Task.FromResult(Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase.MVState.GetById(id).Clone());
    }

    public async Task<IEnumerable<LookupMultiKeyDto>> GetMultiKeyHdrs()
    {
        return await Task.FromResult(MultiValueUseCase.MVState.GetHdrs());
    }

    public async Task<GetNextKeysResult> GetNextKeyDefinitions(
        GetNextKeyRequest request)
    {
        return await EditEditState.GetNextKeyDefinitions(request);
    }

    public async Task<LookupMultiKeyDto?> UpdateMultiKeyDto(LookupMultiKeyDto lookupMultiKeyDto)
    {
        // An Id of zero or less marks a new record. For example, Id 0 goes through Add and the
        // caller gets Add's result, while Id 5 goes through Update.
        if(lookupMultiKeyDto.Id <= 0)
            return await Task.FromResult(MultiValueUseCase.MVState.Add(lookupMultiKeyDto));
        else
        {
            MultiValueUseCase.MVState.Update(lookupMultiKeyDto);
            // On update, the caller's own object is echoed back.
            return await Task.FromResult(lookupMultiKeyDto);
        }
    }
    
    public async Task<List<LookupKeyDto>> UpdateKeys(
        UpdateLookupKeysRequest updateRequest)
    {
        return await EditEditState.UpdateKeys(updateRequest);
    }
    
    public async Task<UpdateLookupKeyDefinitionsResult?> UpdateValueDefinitions(
        UpdateValueLookupKeyDefinitionsRequest updateRequest)
    {
        var lookupKeyDefinitions = await EditEditState.UpdateValueDefinitions(updateRequest);
        // EditEditState returns only the definition list, so the request's LookupId is attached
        // here to build the result.
        var result = new UpdateLookupKeyDefinitionsResult()
        {
            LookupId = updateRequest.LookupId,
            LookupKeyDefinitions = lookupKeyDefinitions
        };
        return result;
    }
    
    public async Task<UpdateLookupKeyDefinitionsResult?> UpdateNonValueDefinitions(
        UpdateNonValueLookupKeyDefinitionsRequest updateRequest)
    {
        var lookupKeyDefinitions = await EditEditState.UpdateNonValueDefinitions(updateRequest);
        // As with value definitions, the result pairs the request's LookupId with the list
        // returned by EditEditState.
        var result = new UpdateLookupKeyDefinitionsResult()
        {
            LookupId = updateRequest.LookupId,
            LookupKeyDefinitions = lookupKeyDefinitions
        };
        return result;
    }
}

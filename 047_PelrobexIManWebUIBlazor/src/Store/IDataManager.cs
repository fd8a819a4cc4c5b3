/*
 * Asynchronous lookup data access in three areas: key definitions (next keys, the full list, value
 * and non-value updates, deletion from a parent, distinct lookup by name); multi-keys (all with
 * headers, by id, add-or-update); and keys scoped to a lookup id and a context array.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store;

public interface IDataManager
{
    Task<GetNextKeysResult> GetNextKeyDefinitions(GetNextKeyRequest request);
    Task<List<LookupKeyDefinitionDto>> GetEntryDefinitions();
    Task<UpdateLookupKeyDefinitionsResult> UpdateNonValueDefinitions(UpdateNonValueLookupKeyDefinitionsRequest updateRequest);
    Task<UpdateLookupKeyDefinitionsResult> UpdateValueDefinitions(UpdateValueLookupKeyDefinitionsRequest updateRequest);
    Task<LookupKeyDefinitionDeleteFromParentResult> LookupKeyDefinitionDeleteFromParent(LookupKeyDefinitionDeleteFromParentDto request);
    Task<LookupKeyDistinctDefinitionByNameResult> LookupKeyDistinctDefinitionByName(string lookupId);

    Task<IEnumerable<LookupMultiKeyDto>> GetMultiKeysWithHeaders();
    Task<LookupMultiKeyDto> GetMultiKeyById(int id);
    Task<LookupMultiKeyDto> AddOrUpdateMultiKeys(LookupMultiKeyDto lookupMultiKeyDto);

    Task<List<LookupKeyDto>> GetKeys(string lookupId, string[] lookupKeyContext);
    Task<HasKeysResult> HasKeys(string lookupId, string[] lookupKeyContext);
    Task<List<LookupKeyDto>> UpdateKeys(UpdateLookupKeysRequest updateRequest);
}

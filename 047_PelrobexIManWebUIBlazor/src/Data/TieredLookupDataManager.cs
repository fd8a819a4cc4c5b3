/*
 * Grid data manager for lookup key definitions that routes each grid operation to one of the
 * LookupKeyDefinition endpoints. Reads go to GET_METHOD. Add and update both post the same
 * create-update request built from the row. Remove posts a delete request with the lookup id and
 * the confirmation text passed in as additionalParam.
 */
using System.Collections.Generic;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.ViewModels.BulkImport;
using Pelrobex.Utils.DTO;
using JetBrains.Annotations;
using Syncfusion.Blazor.Data;

namespace Pelrobex.IManWebUI.Blazor.Data
{
  public class TieredLookupDataManager : EntityPersistenceDataManager<LookupKeyDefinitionDto>
  {
    private const string BASE_METHOD = "LookupKeyDefinition";
    private const string GET_METHOD = "GetEntryDefinitions";
    private const string ADD_UPDATE_METHOD = "CreateUpdateEntryDefinition";
    private const string DELETE_METHOD = "DeleteTieredLookup";

    public TieredLookupDataManager(IHttpClientFactory httpClientFactory)
        : base(BASE_METHOD, httpClientFactory)
    {
    }

    /// <summary>The grid's rows: the first-level definitions, read from 062's GetEntryDefinitions.</summary>
    public override Task<IEnumerable<LookupKeyDefinitionDto>> BeforeProcessDataReadingAsync(string method, string additionalParam = "")
    {
      // The caller's method name is ignored, so every read uses GET_METHOD; additionalParam is
      // passed on unchanged.
      return base.BeforeProcessDataReadingAsync(GET_METHOD, additionalParam);
    }

    public override async Task<object> Update(DataManager dataManager, object record, [CanBeNull] string keyField,
        [CanBeNull] string additionalParam)
    {
      LookupKeyDefinitionDto item = record as LookupKeyDefinitionDto;
      // LookupValue is sent as LookupName and KeyName as the first-level key name;
      // FirstLevelIsTiered is true only for the TieredLookup key type.
      CreateUpdateTieredLookupRequest requestModel = new()
      {
        Id = item.Id,
        LookupId = item.LookupId,
        LookupName = item.LookupValue,
        FirstLevelIsTiered = item.LookupKeyType == LookupKeyType.TieredLookup,
        FirstLevelTieredKeyName = item.KeyName
      };
      return await Post<CreateUpdateTieredLookupRequest, LookupKeyDefinitionDto>(dataManager, ADD_UPDATE_METHOD, requestModel);
    }

    public override async Task<object> Remove(DataManager dataManager, [CanBeNull] object primaryColumnValue,
        [CanBeNull] string primaryColumnName, [CanBeNull] string additionalParam)
    {
      // The value arriving here is cast to the row type, and only its LookupId is sent, as a
      // string.
      LookupKeyDefinitionDto lookupKeyDefDto = primaryColumnValue as LookupKeyDefinitionDto;
      TieredLookupDeleteRequest requestModel = new()
      {
        LookupId = lookupKeyDefDto.LookupId.ToString(),
        DeleteConfirmationText = additionalParam
      };
      // The server's reply is read as a bool and returned to the grid.
      return await Post<TieredLookupDeleteRequest, bool>(dataManager, DELETE_METHOD, requestModel);
    }

    public override async Task<object> Add(DataManager dataManager, object record, [CanBeNull] string additionalParam)
    {
      LookupKeyDefinitionDto item = record as LookupKeyDefinitionDto;
      // Same mapping as Update, except that Id is always 0 here instead of the row's Id.
      CreateUpdateTieredLookupRequest requestModel = new()
      {
        Id = 0,
        LookupId = item.LookupId,
        LookupName = item.LookupValue,
        FirstLevelIsTiered = item.LookupKeyType == LookupKeyType.TieredLookup,
        FirstLevelTieredKeyName = item.KeyName
      };
      return await Post<CreateUpdateTieredLookupRequest, LookupKeyDefinitionDto>(dataManager, ADD_UPDATE_METHOD, requestModel);
    }
  }
}

/*
 * Grid data manager for lookup tables that trims surrounding whitespace from the LookupId,
 * Description and LookupValueLabel of every row the inherited multi-sort read returns. The read
 * result may come either as a DataResult wrapping the rows or as the row sequence itself, so both
 * shapes are handled. The rows are changed in place and the same result object is handed back.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.Lookups.Constants;
using Pelrobex.IManWebUI.Blazor.Store;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class LookupTableDataManager : EntityPersistenceDataManager<LookupTableDto>
{

    public LookupTableDataManager(IHttpClientFactory httpClientFactory)
        : base("LookupTable", httpClientFactory)
    {
    }

    public override async Task<object> ReadWithMultiSort(DataManagerRequest dm, string additionalParam)
    {
        var result = await base.ReadWithMultiSort(dm, additionalParam);

        // Only the DataResult's Result is trimmed; any other result shape passes through
        // untouched.
        if (result is DataResult dataResult)
        {
            if (dataResult.Result is IEnumerable<LookupTableDto> dataObjectList)
            {
                foreach (var dataObject in dataObjectList)
                {
                    // Null fields stay null, and "COLOURS  " becomes "COLOURS".
                    dataObject.LookupId = dataObject.LookupId?.Trim();
                    dataObject.Description = dataObject.Description?.Trim();
                    dataObject.LookupValueLabel = dataObject.LookupValueLabel?.Trim();
                }
            }
        }
        else if (result is IEnumerable<LookupTableDto> dataObjectList)
        {
            foreach (var dataObject in dataObjectList)
            {
                dataObject.LookupId = dataObject.LookupId?.Trim();
                dataObject.Description = dataObject.Description?.Trim();
                dataObject.LookupValueLabel = dataObject.LookupValueLabel?.Trim();
            }
        }

        // This is the reference the base returned, holding the trimmed DTOs.
        return result;
    }
}

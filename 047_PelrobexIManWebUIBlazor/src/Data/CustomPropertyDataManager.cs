/*
 * Adapts the generic entity data manager so Syncfusion DataManager create, update, delete and read
 * calls reach the customproperty controller. An insert or update of a CustomPropertyDto goes
 * through the same Post to the controller root, so the server chooses between adding and updating.
 * A delete takes its id from the DTO or from a numeric key. A read is narrowed to one property set
 * when the request names one. Any other input falls back to the base class.
 */
using Pelrobex.Data.Model.CustomProperties;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class CustomPropertyDataManager : EntityPersistenceDataManager<CustomPropertyDto>
{
	private const string CONTROLLER_PATH = "customproperty";

	public CustomPropertyDataManager(IHttpClientFactory httpClientFactory)
	    : base(CONTROLLER_PATH, httpClientFactory)
	{
	}

	public async Task<CustomPropertyDto> ReadAsync(int customPropertyId)
	{
		var customProperty = await Get($"{customPropertyId}");

		// Returns the first match, or null when the lookup returns nothing.
		return customProperty.Any() ? customProperty.FirstOrDefault() : null!;
	}

	public async Task<CustomPropertyDto> AddOrUpdateProperty(CustomPropertyDto property)
	{
		return await Post<CustomPropertyDto, CustomPropertyDto>(null, string.Empty, property);
	}

	public async Task<bool> DeleteProperty(int customPropertyId)
	{
		// The id is passed as the value with a null key, so the RemoveAsync override below sends
		// it to the base class, and the result is cast to bool.
		return (bool)await RemoveAsync(null, customPropertyId, "CustomPropertyId", null);
	}

	public async Task<IEnumerable<CustomPropertyDto>> GetPropertiesBySet(int customPropertySetId)
	{
		return await Get($"GetCustomPropertiesBySetId/{customPropertySetId}");
	}

	public override async Task<object> InsertAsync(DataManager dataManager, object value, string key)
	{
		return value is CustomPropertyDto dto ? await AddOrUpdateProperty(dto) : await base.InsertAsync(dataManager, value, key);
	}

	public override async Task<object> UpdateAsync(DataManager dataManager, object value, string keyField, string key)
	{
		return value is CustomPropertyDto dto ? await AddOrUpdateProperty(dto) : await base.UpdateAsync(dataManager, value, keyField, key);
	}

	public override async Task<object> RemoveAsync(DataManager dataManager, object value, string keyField, string key)
	{
		if (value is CustomPropertyDto dto)
		{
			return await DeleteProperty(dto.CustomPropertyId);
		}

		// A null or non-numeric key skips DeleteProperty and goes to the base removal.
		if (int.TryParse(key?.ToString(), out var customPropertyId))
		{
			return await DeleteProperty(customPropertyId);
		}
		else
		{
			return await base.RemoveAsync(dataManager, value, keyField, key);
        }
	}

	public override async Task<object> ReadAsync(DataManagerRequest dm, string? key = null)
	{
		if (dm.Params != null && dm.Params.ContainsKey("customPropertySetId"))
		{
			// int.Parse throws if the parameter is not numeric.
			var propertyResult = await GetPropertiesBySet(int.Parse(dm.Params["customPropertySetId"].ToString()));
			// With counts requested, five properties come back wrapped as Result with Count 5.
			return dm.RequiresCounts ? new DataResult() { Result = propertyResult, Count = propertyResult.Count() } : propertyResult;
		}
		{
			return await base.ReadAsync(dm, key);
		}
	}
}

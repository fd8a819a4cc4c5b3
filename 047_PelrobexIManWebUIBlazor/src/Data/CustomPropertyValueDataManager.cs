/*
 * Client-side data source for custom property values, working against the "custompropertyvalue"
 * API through the HTTP client that the base class provides. Reads go through ReadAsync, which
 * takes a web user id from the grid request parameters and passes it to
 * GetPropertyValuesByWebUser. Updates of property value objects are posted to the controller base
 * path, and any other value falls back to the inherited update. Read failures yield an empty list,
 * while update failures are logged and rethrown.
 */
using Microsoft.Extensions.Primitives;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using System.Net.Http.Json;
using System.Runtime;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Data manager for custom property values
    /// </summary>
    public class CustomPropertyValueDataManager : EntityPersistenceDataManager<CustomPropertyValueDto>
    {
        // Base API controller path
        private const string CONTROLLER_PATH = "custompropertyvalue";

        public CustomPropertyValueDataManager(IHttpClientFactory httpClientFactory)
            : base(CONTROLLER_PATH, httpClientFactory)
        {
        }

        /// <summary>
        /// Gets property values for a specific webUser
        /// </summary>
        public async Task<IEnumerable<CustomPropertyValueDto>> GetPropertyValuesByWebUser(string webUserId)
        {
            // Every failure path returns an empty list instead of throwing, so callers of this
            // method get neither null nor an exception.
            try
            {
                var response = await GetHttpClient().GetAsync($"{_basePath}/GetCustomPropertyValuesByWebUser/{webUserId}");

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    Console.WriteLine($"Successful API response received");

                    // Case-insensitive matching lets camelCase JSON names such as
                    // customPropertyValueId bind to the PascalCase DTO properties.
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                    var propertyValues = JsonSerializer.Deserialize<List<CustomPropertyValueDto>>(content, options);

                    Console.WriteLine($"Deserialized {propertyValues?.Count ?? 0} property values");
                    // Deserialize returns null when the body is the JSON literal null, so that
                    // case also gives an empty list. A body of [] gives an empty list and a logged
                    // count of 0.
                    return propertyValues ?? new List<CustomPropertyValueDto>();
                }

                // Non-success statuses such as 404 or 500 are only logged, and the caller gets an
                // empty list, just as if the user had no values.
                Console.WriteLine($"API response status: {response.StatusCode}");
                return new List<CustomPropertyValueDto>();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error fetching property values: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner exception: {ex.InnerException.Message}");
                }
                return new List<CustomPropertyValueDto>();
            }
        }

        /// <summary>
        /// Custom implementation of read data that uses webUserId as a parameter
        /// </summary>
        public override async Task<object> ReadAsync(DataManagerRequest dm, string additionalParam = "")
        {
            try
            {
                // Without a webUserId parameter nothing is fetched and the grid gets an empty
                // list.
                if (dm.Params != null && dm.Params.ContainsKey("webUserId"))
                {
                    // A null parameter value makes ToString throw, and the catch below turns that
                    // into an empty list.
                    string webUserId = dm.Params["webUserId"].ToString();
                    var items = await GetPropertyValuesByWebUser(webUserId);

                    // When the grid asks for counts it gets a DataResult, for example Result
                    // holding three items and Count 3. Otherwise it gets the bare sequence.
                    if (dm.RequiresCounts)
                    {
                        var result = new DataResult
                        {
                            Result = items,
                            Count = items.Count()
                        };
                        return result;
                    }
                    return items;
                }

                return new List<CustomPropertyValueDto>();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in ReadAsync: {ex.Message}");
                return new List<CustomPropertyValueDto>();
            }
        }
        /// <summary>
        /// Override UpdateAsync to post the value to the backend controller
        /// </summary>
        public override async Task<object> UpdateAsync(DataManager dataManager, object value, string keyField, string key)
        {
            try
            {
                // Only property value objects take the custom POST path; any other value goes to
                // the inherited UpdateAsync at the end.
                if (value is CustomPropertyValueDto updatedValue)
                {
                    Console.WriteLine($"Updating property value: ID={updatedValue.CustomPropertyValueId}, Name={updatedValue.CustomPropertyName}, Value={updatedValue.Value}");

                    // Send to the backend controller
                    var response = await GetHttpClient().PostAsJsonAsync(_basePath, updatedValue);

                    if (response.IsSuccessStatusCode)
                    {
                        var updatedContent = await response.Content.ReadAsStringAsync();
                        Console.WriteLine($"Update successful: {updatedContent}");

                        // Deserialize the response which should include the update result
                        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                        // The returned object is built from the response body, not from the value
                        // passed in, so values changed by the server reach the caller.
                        return JsonSerializer.Deserialize<CustomPropertyValueDto>(updatedContent, options);
                    }
                    else
                    {
                        var errorContent = await response.Content.ReadAsStringAsync();
                        Console.WriteLine($"Update failed: {response.StatusCode}, {errorContent}");
                        // This exception is caught by the catch below, logged a second time and
                        // rethrown to the caller.
                        throw new Exception($"Failed to update property value: {response.StatusCode}");
                    }
                }

                return await base.UpdateAsync(dataManager, value, keyField, key);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in UpdateAsync: {ex.Message}");
                if (ex.InnerException != null)
                {
                    Console.WriteLine($"Inner exception: {ex.InnerException.Message}");
                }
                throw; // Re-throw to allow the UI to handle it
            }
        }
    }
}

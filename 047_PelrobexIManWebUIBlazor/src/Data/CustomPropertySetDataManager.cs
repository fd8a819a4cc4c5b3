/*
 * Reads and writes custom property sets over HTTP under the "custompropertyset" controller path,
 * on top of a base persistence data manager used by Syncfusion DataManager calls. Insert and
 * update calls that carry a property set both go to one POST that creates or updates. Other values
 * fall through to the base. The dictionary list, delete check and lookup by id catch errors, log
 * them to the console and return an empty dictionary, false or null instead of throwing.
 */
using Pelrobex.Data.Model.CustomPropertySets;
using Syncfusion.Blazor;
using System.Text.Json;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class CustomPropertySetDataManager : EntityPersistenceDataManager<CustomPropertySetDto>
    {
        private const string CONTROLLER_PATH = "custompropertyset";

        public CustomPropertySetDataManager(IHttpClientFactory httpClientFactory)
            : base(CONTROLLER_PATH, httpClientFactory)
        {
        }

        public async Task<IEnumerable<CustomPropertySetDto>> GetAll()
        {
            return await this.Get(string.Empty, null);
        }

        public async Task<Dictionary<string, string>> GetAllAsDictionaryAsync()
        {
            try
            {
                var items = await GetAll();
                // Keys are ids as strings and null names become empty, so id 7 with no name gives
                // "7" → "". Duplicate ids make ToDictionary throw, and the catch then returns an
                // empty dictionary.
                return items.ToDictionary(i => i.CustomPropertySetId.ToString(), i => i.Name ?? string.Empty);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error fetching property sets: " + ex.Message);
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Overrides the base method, so it runs whether called through this type or through a
        /// base reference.
        /// </summary>
        public override async Task<object> InsertAsync(DataManager dataManager, object value, string key)
        {
            // The key argument is ignored here, because the set carries its own id.
            if (value is CustomPropertySetDto propertySet)
            {
                return await this.AddOrUpdate(propertySet);
            }

            return await base.InsertAsync(dataManager, value, key);
        }

        public override async Task<object> UpdateAsync(DataManager dataManager, object value, string keyField, string key)
        {
            if (value is CustomPropertySetDto propertySet)
            {
                return await this.AddOrUpdate(propertySet);
            }

            return await base.UpdateAsync(dataManager, value, keyField, key);
        }

        /// <summary>
        /// Declared with new, so this only hides the base method. A call through a base reference
        /// skips it, and it only forwards to the base anyway.
        /// </summary>
        public new async Task<object> RemoveAsync(DataManager dataManager, object value, string keyField, string key)
        {
            return await base.RemoveAsync(dataManager, value, keyField, key);
        }

        public async Task<CustomPropertySetDto> AddOrUpdate(CustomPropertySetDto propertySet)
        {
            if (propertySet == null)
                throw new ArgumentNullException(nameof(propertySet));

            // The server's reply is deserialized into the saved set, which is returned to the
            // Insert or Update caller.
            return await this.Post<CustomPropertySetDto, CustomPropertySetDto>(null, string.Empty, propertySet);
        }

        public async Task<bool> CanDeleteAsync(int id)
        {
            try
            {
                var response = await GetHttpClient().GetAsync($"{_basePath}/CanDelete/{id}");

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // The body must be a bare JSON boolean such as true. Any non-success status or
                    // error reads as false, so a failed check blocks deletion.
                    return JsonSerializer.Deserialize<bool>(content);
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error checking if can delete: " + ex.Message);
                return false;
            }
        }

        public async Task<CustomPropertySetDto> GetByIdAsync(int id)
        {
            try
            {
                var response = await GetHttpClient().GetAsync($"{_basePath}/{id}");

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // System.Text.Json matches names case-sensitively by default, so camelCase
                    // lets customPropertySetId bind to CustomPropertySetId.
                    var options = new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                    };
                    return JsonSerializer.Deserialize<CustomPropertySetDto>(content, options);
                }

                // A non-success status such as 404 gives null, the same as an exception does.
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in GetById: " + ex.Message);
                return null;
            }
        }
    }
}

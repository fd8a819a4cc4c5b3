/*
 * Connects a Syncfusion grid's DataAdaptor to a REST back end under one base path. A grid read
 * fetches the full record list over HTTP, then searches, sorts, filters and pages it in memory
 * with DataOperations. Inserts and updates POST the record as JSON, and removes send DELETE to
 * basePath/key. Each request gets a new client through GetHttpClient, and each non-success
 * response is turned into an ApiException. Subclasses set the base path and override the virtual
 * hooks to change which records or endpoints are used.
 */
namespace Pelrobex.IManWebUI.Blazor.Data
{
    using Microsoft.Extensions.Options;
    using Pelrobex.IManWebUI.Blazor.Model;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Text.Json;
    using System.Threading.Tasks;

    /// <summary>
    /// TRequest is the record type the HTTP bodies are deserialized into; the write methods return
    /// the deserialized TRequest boxed as object.
    /// </summary>
    public abstract class BaseDataManager<TRequest> : DataAdaptor
    {
        /// <summary>
        /// Relative root of every request path; further segments are appended with '/', and the
        /// client resolves the result against its base address.
        /// </summary>
        protected readonly string _basePath;
        /// <summary>
        /// Source of a new HttpClient for each request, obtained through GetHttpClient.
        /// </summary>
        protected readonly IHttpClientFactory _httpClientFactory;

        protected BaseDataManager(string basePath, IHttpClientFactory httpClientFactory)
        {
            _basePath = basePath;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Entry point the grid calls for each read, so overriding ReadWithMultiSort changes all
        /// grid reads.
        /// </summary>
        public override Task<object> ReadAsync(DataManagerRequest dm, string additionalParam = null)
        {
            return ReadWithMultiSort(dm, additionalParam);
        }

        /// <summary>
        /// Reads every record through <see cref="BeforeProcessDataReadingAsync"/>, then searches, sorts (on every
        /// sorted column), filters and pages them.
        /// </summary>
        public virtual async Task<object> ReadWithMultiSort(DataManagerRequest dm, string additionalParam)
        {
            try
            {
                // The grid's additionalParam is passed as the method argument, so it becomes the
                // path segment after the base path: "abc" reads basePath/abc, and null reads
                // basePath.
                var data = await BeforeProcessDataReadingAsync(additionalParam);
                IEnumerable<TRequest> dataSource = data;

                // Sorting, Searching etc. functions are performed here
                if (dm.Search != null && dm.Search.Count > 0)
                {
                    dataSource = DataOperations.PerformSearching(dataSource, dm.Search);  // Search
                }
                if (dm.Sorted != null && dm.Sorted.Count > 0)
                {
                    dataSource = DataOperations.PerformSorting(dataSource, dm.Sorted);  // Sorting
                }
                if (dm.Where != null && dm.Where.Count > 0)
                {
                    // The first predicate's Operator is passed as the condition that joins all the
                    // Where predicates.
                    dataSource = DataOperations.PerformFiltering(dataSource, dm.Where, dm.Where[0].Operator);  // Filtering
                }
                // The total is taken after search and filter but before paging, so the pager sees
                // the full match count: 50 records, 30 matching, Skip 10 and Take 10 give 10 rows
                // and Count 30.
                int count = dataSource.Count();
                // A Skip or Take of zero skips that paging step, so Take 0 returns every remaining
                // record.
                if (dm.Skip != 0)
                {
                    dataSource = DataOperations.PerformSkip(dataSource, dm.Skip);  // Paging
                }
                if (dm.Take != 0)
                {
                    dataSource = DataOperations.PerformTake(dataSource, dm.Take);
                }

                // With RequiresCounts the grid expects a DataResult that holds the page and the
                // total; otherwise the bare sequence is returned.
                return dm.RequiresCounts ? new DataResult() { Result = dataSource, Count = count } : dataSource;
            }
            catch (Exception ex)
            {
                // Any failure, including an ApiException from the HTTP layer, is rewrapped with
                // only its message, so Title, Detail, Errors and Status from ThrowException are
                // not passed on.
                throw new ApiException(ex.Message);
            }
        }

        /// <summary>The records a read works on; by default every record of the method's path.</summary>
        public virtual Task<IEnumerable<TRequest>> BeforeProcessDataReadingAsync(string method, string additionalParam = "")
        {
            // Overriding this hook changes the records each grid read starts from, before any
            // search, sort, filter or paging.
            return GetAllWithAuthorisation(method, additionalParam);
        }

        /// <summary>Every record of the method's path, read with the signed-in user's client.</summary>
        public virtual Task<IEnumerable<TRequest>> GetAllWithAuthorisation(string method, string additionalParam)
        {
            return Get(method, additionalParam);
        }

        /// <summary>The records of one entry (method/id), read with the signed-in user's client.</summary>
        protected Task<IEnumerable<TRequest>> GetEntryWithAuthorisation(string method, string id)
        {
            // The id becomes the segment after method, giving basePath/method/id; a null or empty
            // id reads basePath/method.
            return Get(method, id);
        }

        /// <summary>One record, read from basePath/id.</summary>
        public virtual async Task<TRequest> ReadAsync(string id)
        {
            // A null or empty id reads the base path itself, while id "7" reads basePath/7.
            var path = string.IsNullOrEmpty(id) ? _basePath : $"{_basePath}/{id}";
            var response = await GetHttpClient().GetAsync(path);
            if (!response.IsSuccessStatusCode)
            {
                var errorText = await response.Content.ReadAsStringAsync();
                throw new ApiException("Failed to get data: " + errorText);
            }
            // An empty success body yields default(TRequest).
            return await ProcessResponse<TRequest>(response);
        }

        // The grid's insert, update and remove run through the overridable Insert/Add, Update/UpdateBaseResource
        // and Remove/Delete below.
        public override Task<object> InsertAsync(DataManager dataManager, object record, string additionalParam = null)
        {
            return Insert(dataManager, record, additionalParam);
        }

        /// <summary>
        /// The grid's insert goes straight to Add, which ignores additionalParam when building its
        /// path.
        /// </summary>
        public virtual Task<object> Insert(DataManager dataManager, object record, string additionalParam)
        {
            return Add(dataManager, record, additionalParam);
        }

        /// <summary>
        /// This overload takes primaryColumnName but passes only the record and additionalParam to
        /// Add.
        /// </summary>
        public virtual Task<object> Insert(DataManager dataManager, object record, string primaryColumnName, string additionalParam)
        {
            return Add(dataManager, record, additionalParam);
        }

        public override Task<object> UpdateAsync(DataManager dataManager, object record, string primaryColumnName, string additionalParam = null)
        {
            return Update(dataManager, record, primaryColumnName, additionalParam);
        }

        /// <summary>
        /// primaryColumnName is dropped here, and the update chain ends in UpdateBaseResource,
        /// which POSTs to the base path.
        /// </summary>
        public virtual Task<object> Update(DataManager dataManager, object record, string primaryColumnName, string additionalParam)
        {
            return Update(dataManager, record, additionalParam);
        }

        public virtual Task<object> Update(DataManager dataManager, object record, string additionalParam)
        {
            return UpdateBaseResource(record);
        }

        public override Task<object> RemoveAsync(DataManager dataManager, object primaryColumnValue, string primaryColumnName = null, string additionalParam = null)
        {
            return Remove(dataManager, primaryColumnValue, primaryColumnName, additionalParam);
        }

        /// <summary>
        /// Removal here targets the base path, so the key is sent as basePath/primaryColumnValue;
        /// primaryColumnName and additionalParam are not used.
        /// </summary>
        public virtual Task<object> Remove(DataManager dataManager, object primaryColumnValue, string primaryColumnName, string additionalParam)
        {
            return Delete(_basePath, primaryColumnValue);
        }

        /// <summary>Saves a record together with the pending OAuth authorisation; by default a plain add.</summary>
        protected virtual Task<object> PostForAuthorisation(DataManager dataManager, object record)
        {
            // Passes a null additionalParam, so the record is posted to the base path just as a
            // grid insert is.
            return Add(dataManager, record, null);
        }

        public virtual async Task<object> Add(DataManager dataManager, object record, string additionalParam)
        {
            try
            {
                // The record is POSTed to the base path as a JSON body. A success body is read
                // back as TRequest, and a failure throws an ApiException naming the status code
                // and the body.
                var response = await GetHttpClient().PostAsJsonAsync(_basePath, record);
                if (response.IsSuccessStatusCode)
                {
                    return await ProcessResponse<TRequest>(response);
                }
                else
                {
                    var errorText = await response.Content.ReadAsStringAsync();
                    throw new ApiException($"Server returned {response.StatusCode}: {errorText}");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual async Task<object> UpdateBaseResource(object record, string defaultResourcePath = null)
        {
            try
            {
                // A given defaultResourcePath replaces the base path; null falls back to it.
                var response = await GetHttpClient().PostAsJsonAsync(defaultResourcePath ?? _basePath, record);
                if (response.IsSuccessStatusCode)
                {
                    return await ProcessResponse<TRequest>(response);
                }
                else
                {
                    var errorText = await response.Content.ReadAsStringAsync();
                    throw new ApiException($"Server returned {response.StatusCode}: {errorText}");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual async Task<object> Delete(string defaultResourcePath, object primaryColumnValue)
        {
            try
            {
                // The key is formatted with its ToString, so key 42 with a null path gives
                // basePath/42.
                var path = $"{defaultResourcePath ?? _basePath}/{primaryColumnValue}";
                var response = await GetHttpClient().DeleteAsync(path);
                if (!response.IsSuccessStatusCode)
                {
                    var errorText = await response.Content.ReadAsStringAsync();
                    throw new ApiException($"Failed to delete: " + errorText);
                }
                var responseText = await response.Content.ReadAsStringAsync();
                // A body of "true" or "false" becomes that bool; any other body, including an
                // empty one, returns the key that was removed.
                return bool.TryParse(responseText, out var success) ? success : primaryColumnValue;
            }
            catch (Exception ex)
            {
                // The ApiException thrown for a failed status is also caught here and rewrapped
                // with its message only.
                throw new ApiException(ex.Message);
            }
        }

        /// <summary>
        /// Same path rule as Get: a non-empty method is appended, so method "run" posts to
        /// basePath/run. TReq and TResponse let the body and result types differ from TRequest.
        /// </summary>
        protected async Task<TResponse> Post<TReq, TResponse>(DataManager dataManager, string method, TReq request)
        {
            var path = _basePath;
            if (!string.IsNullOrEmpty(method))
            {
                path = $"{path}/{method}";
            }

            try
            {
                var response = await GetHttpClient().PostAsJsonAsync(path, request);
                if (response.IsSuccessStatusCode)
                {
                    return await ProcessResponse<TResponse>(response);
                }
                else
                {
                    var errorText = await response.Content.ReadAsStringAsync();
                    throw new ApiException($"Server returned {response.StatusCode}: {errorText}");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds basePath, then appends /method and /additionalParam for each one that is
        /// non-empty: method "list" with param "7" gives basePath/list/7, and an empty method with
        /// param "7" gives basePath/7.
        /// </summary>
        protected virtual async Task<IEnumerable<TRequest>> Get(string method, string additionalParam = null)
        {
            var path = _basePath;
            if (!string.IsNullOrEmpty(method))
            {
                path = $"{path}/{method}";
            }
            if (!string.IsNullOrEmpty(additionalParam))
            {
                path = $"{path}/{additionalParam}";
            }

            var httpClient = GetHttpClient();
            var response = await httpClient.GetAsync(path);
            if (!response.IsSuccessStatusCode)
            {
                var errorText = await response.Content.ReadAsStringAsync();
                throw new ApiException("Failed to get data: " + errorText);
            }
            else
            {
                // The body is read as a JSON array of TRequest; an empty body returns null, not an
                // empty list.
                return await ProcessResponse<List<TRequest>>(response);
            }
        }

        /// <summary>One response of the method's path (basePath/method/additionalParam), read as T.</summary>
        protected async Task<T> Get<T>(string method, string additionalParam = null)
        {
            var path = _basePath;
            if (!string.IsNullOrEmpty(method))
            {
                path = $"{path}/{method}";
            }
            if (!string.IsNullOrEmpty(additionalParam))
            {
                path = $"{path}/{additionalParam}";
            }

            var response = await GetHttpClient().GetAsync(path);
            if (!response.IsSuccessStatusCode)
            {
                var errorText = await response.Content.ReadAsStringAsync();
                throw new ApiException("Failed to get data: " + errorText);
            }
            return await ProcessResponse<T>(response);
        }

        /// <summary>
        /// An empty success body returns default.
        /// </summary>
        protected static async Task<T> ProcessResponse<T>(HttpResponseMessage response)
        {
            // The body is read before the status check so it can go either to the deserializer or
            // to the error parser.
            var responseString = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                try
                {
                    if (!string.IsNullOrEmpty(responseString))
                    {
                        // Property names match case-insensitively, so a camelCase body fills
                        // PascalCase properties.
                        return JsonSerializer.Deserialize<T>(responseString, new JsonSerializerOptions
                        {
                            PropertyNameCaseInsensitive = true
                        });
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                return default;
            }
            // A failed response's body is parsed as an error JSON object; ThrowException builds
            // the exception and it is thrown here.
            throw ThrowException(responseString);
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write throw ThrowException(...)
        /// and the compiler sees that the path ends there.
        /// </summary>
        protected static ApiException ThrowException(string responseString)
        {
            // Uses default case-sensitive options, unlike ProcessResponse, so the body's property
            // names must match ErrorResponse's exactly.
            var errorResponse = System.Text.Json.JsonSerializer.Deserialize<ErrorResponse>(responseString);
            return new ApiException(errorResponse.Title)
            {
                Title = errorResponse.Title,
                Detail = errorResponse.Detail,
                Errors = errorResponse.Errors,
                Status = errorResponse.Status
            };
        }

        protected HttpClient GetHttpClient()
        {
            // In Development, requests use the unnamed default client; in every other environment
            // they use the named "authorizedClient".
            if (GlobalConfig.EnvironmentName == "Development")
            {
                return _httpClientFactory.CreateClient(Microsoft.Extensions.Options.Options.DefaultName);
            }

            return _httpClientFactory.CreateClient("authorizedClient");
        }
    }
}

/*
 * Reads the schedules of one integration for a Syncfusion grid and asks the server to run a
 * scheduled job immediately. An integration id stored through SetCurrentIntegration takes
 * precedence over the additionalParam given to ReadAsync, and it stays in force for every later
 * read until it is replaced. When neither id is present, reading falls back to the base
 * entity-persistence behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Net.Http;
using System.Net.Http.Json;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using System.Text.Json;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Data.Model.Schedules;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class SchedulesDataManager : EntityPersistenceDataManager<SchedulesDto>
    {
        /// <summary>
        /// Null or empty counts as unset, in which case ReadAsync uses additionalParam instead.
        /// </summary>
        private string _currentIntegrationId;

        public SchedulesDataManager(IHttpClientFactory httpClientFactory)
            : base("Schedules", httpClientFactory)
        {
        }

        /// <summary>The integration whose schedules ReadAsync reads.</summary>
        public void SetCurrentIntegration(string integrationId) => _currentIntegrationId = integrationId;

        /// <summary>
        /// For example, with a stored id "A" and additionalParam "B" the endpoint is called with
        /// "A"; with no stored id and "B" it is called with "B"; with both empty, base.ReadAsync
        /// handles dm.
        /// </summary>
        public override async Task<object> ReadAsync(DataManagerRequest dm, string additionalParam = null)
        {
            try
            {
                // Use either the stored integration ID or the additionalParam
                var integrationId = !string.IsNullOrEmpty(_currentIntegrationId)
                    ? _currentIntegrationId
                    : additionalParam;

                Console.WriteLine($"ReadAsync using integration ID: {integrationId}");

                // If we have an integration ID, use our specialized endpoint
                if (!string.IsNullOrEmpty(integrationId) || !string.IsNullOrEmpty(_currentIntegrationId))
                {
                    var actualIntegrationId = !string.IsNullOrEmpty(integrationId)
                        ? integrationId
                        : _currentIntegrationId;

                    // Only the integration id is sent, so the paging, sorting and filtering in dm
                    // are not applied here, and the Count returned below is the size of the whole
                    // list.
                    var schedules = await Get<IEnumerable<SchedulesDto>>("GetIntegrationSchedules", actualIntegrationId);

                    Console.WriteLine($"Retrieved {schedules?.Count() ?? 0} schedules for integration {actualIntegrationId}");
                    foreach (var schedule in schedules)
                    {
                        Console.WriteLine($"Schedule ID: {schedule.Id}, Job ID: {schedule.JobId}");
                    }

                    // Return result in Syncfusion format
                    return new DataResult
                    {
                        Result = schedules,
                        Count = schedules.Count()
                    };
                }

                // Fall back to base implementation if no integration ID is available
                Console.WriteLine("No integration ID available, falling back to base implementation");
                return await base.ReadAsync(dm, additionalParam);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in ReadAsync: {ex.Message}");
                // Any failure, including one from the base read, is rethrown as an ApiException
                // carrying only the message, so the original exception type and stack trace are
                // not passed on.
                throw new ApiException(ex.Message);
            }
        }

        /// <summary>
        /// Posts the job id to the RunNow method under the base path. Returns true only on a
        /// success status; a non-success status, raised by EnsureSuccessStatusCode, or any other
        /// exception is logged and becomes false instead of being thrown.
        /// </summary>
        public async Task<bool> RunNowAsync(string jobId)
        {
            try
            {
                var httpClient = GetHttpClient();

                var request = new RunNowScheduleDto
                {
                    JobId = jobId
                };

                var response = await httpClient.PostAsJsonAsync(_basePath + "/RunNow", request);
                response.EnsureSuccessStatusCode();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in RunNowAsync: {ex.Message}");
                return false;
            }
        }
    }
}

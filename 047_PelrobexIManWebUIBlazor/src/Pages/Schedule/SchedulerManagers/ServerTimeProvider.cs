namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public class ServerTimeProvider : IServerTimeProvider
{
    private const string TIMEZONE_ENDPOINT = "entityPersistence/Schedules/ServerTimezone";
    private readonly IHttpClientFactory _httpClientFactory;

    private TimeZoneInfo _serverTimeZone;

    public DateTime Now { get; }

    private async Task FetchServerTimezoneAsync()
    {
        try
        {
            var httpClient = _httpClientFactory.CreateClient(Microsoft.Extensions.Options.Options.DefaultName);
            // The path is relative, so the default client needs a base address.
            var timezoneId = await httpClient.GetStringAsync(TIMEZONE_ENDPOINT);

            // An empty reply leaves the current zone unchanged rather than switching to UTC.
            if (!string.IsNullOrEmpty(timezoneId))
            {
                // An identifier unknown to this runtime throws here and is caught below, so it
                // also ends in UTC.
                _serverTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timezoneId);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to fetch server timezone, falling back to UTC: {ex.Message}");
            _serverTimeZone = TimeZoneInfo.Utc;
        }
    }
}

/*
 * Supplies the current time in the server's time zone, fetched once over HTTP as a zone id; until
 * then, or after any failure, UTC is used.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public class ServerTimeProvider : IServerTimeProvider
{
    private const string TIMEZONE_ENDPOINT = "entityPersistence/Schedules/ServerTimezone";
    private readonly IHttpClientFactory _httpClientFactory;

    private TimeZoneInfo _serverTimeZone;

    private Task _initialisation;

    public ServerTimeProvider(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The time in the server's time zone (UTC until the zone is known).</summary>
    public DateTime Now => TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, _serverTimeZone ?? TimeZoneInfo.Utc);

    /// <summary>The server's time zone is fetched once.</summary>
    public Task InitializeAsync()
    {
        // Caching the task makes repeated or concurrent callers await one request; the fetch
        // catches its own exceptions, so the cached task never faults and is never retried.
        return _initialisation ??= FetchServerTimezoneAsync();
    }

    private async Task FetchServerTimezoneAsync()
    {
        try
        {
            var httpClient = _httpClientFactory.CreateClient(Microsoft.Extensions.Options.Options.DefaultName);
            var timezoneId = await httpClient.GetStringAsync(TIMEZONE_ENDPOINT);

            // An empty reply leaves the zone null, so Now stays in UTC.
            if (!string.IsNullOrEmpty(timezoneId))
            {
                // An id unknown to this machine throws here and falls to the catch.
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

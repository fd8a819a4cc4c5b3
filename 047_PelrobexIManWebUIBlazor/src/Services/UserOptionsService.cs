/*
 * Loads the user's options document from the server once, through the "authorizedClient" HTTP
 * client, and keeps it in memory. Callers change that shared object and then call Save, which
 * posts the whole document after a quiet period. The options travel as a JSON string inside an
 * envelope object. Any failed load falls back to default options, and a failed save is only
 * logged. Dispose stops any pending save.
 */
using Microsoft.Extensions.Logging;
using Pelrobex.IManWebUI.Blazor.Model;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services
{
    public class UserOptionsService : IUserOptionsService, IDisposable
    {
        public const int DEBOUNCE_MILLISECONDS = 500;

        private const string USER_OPTIONS_URI = "entityPersistence/UserOptions";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger<UserOptionsService> _logger;
        private readonly TimeSpan _debounceInterval;

        private Task<UserOptions> _loadTask;
        private UserOptions _document;
        private Timer _saveTimer;
        private bool _disposed;

        public UserOptionsService(IHttpClientFactory httpClientFactory, ILogger<UserOptionsService> logger)
        {
            _httpClientFactory = httpClientFactory;
            _logger = logger;
            _debounceInterval = TimeSpan.FromMilliseconds(DEBOUNCE_MILLISECONDS);
        }

        /// <summary>The options are loaded once; every caller shares that one document.</summary>
        public Task<UserOptions> GetAsync()
        {
            // The first call starts the load and stores its task, so later callers await that same
            // task instead of fetching again, even while it is still running.
            return _loadTask ??= InitAsync();
        }

        /// <summary>
        /// Saves the document once no further change has come for the debounce interval, so a burst of changes
        /// is sent once.
        /// </summary>
        public void Save()
        {
            if (_disposed) return;
            // The timer starts unarmed because of the infinite due time. The callback discards the
            // task because SaveAsync catches and logs its own errors.
            _saveTimer ??= new Timer(_ => _ = SaveAsync(), null, Timeout.Infinite, Timeout.Infinite);
            // Each call pushes the due time back. For example, calls at 0 ms and 300 ms give a
            // single save at 800 ms.
            _saveTimer.Change(_debounceInterval, Timeout.InfiniteTimeSpan);
        }

        public void Dispose()
        {
            _disposed = true;
            _saveTimer?.Dispose();
            _saveTimer = null;
        }

        public async Task<UserOptions> InitAsync()
        {
            _document = await FetchAsync();
            return _document;
        }

        private async Task<UserOptions> FetchAsync()
        {
            try
            {
                var client = _httpClientFactory.CreateClient("authorizedClient");
                var response = await client.GetAsync(USER_OPTIONS_URI);

                // A non-success status gives defaults instead of an exception.
                if (!response.IsSuccessStatusCode)
                    return new UserOptions();

                var envelope = await response.Content.ReadFromJsonAsync<UserOptionsEnvelope>();
                // The envelope holds the options as a JSON string, so they are deserialized in a
                // second step.
                if (envelope == null || string.IsNullOrWhiteSpace(envelope.Options))
                    return new UserOptions();

                return JsonSerializer.Deserialize<UserOptions>(envelope.Options)
                    ?? new UserOptions();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "User options could not be loaded; session defaults apply.");
                return new UserOptions();
            }
        }

        private async Task SaveAsync()
        {
            // _document stays null until InitAsync completes, so a save that fires before the load
            // finishes sends nothing.
            if (_disposed || _document == null) return;

            try
            {
                var client = _httpClientFactory.CreateClient("authorizedClient");

                // The whole document is sent each time, never only the fields that changed.
                var envelope = new UserOptionsEnvelope
                {
                    Options = JsonSerializer.Serialize(_document)
                };

                var response = await client.PostAsJsonAsync(USER_OPTIONS_URI, envelope);

                if (!response.IsSuccessStatusCode)
                    _logger.LogWarning("User options save failed with status {StatusCode}.", (int)response.StatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "User options save failed.");
            }
        }

        private class UserOptionsEnvelope
        {
            public string Options { get; set; }
        }
    }
}

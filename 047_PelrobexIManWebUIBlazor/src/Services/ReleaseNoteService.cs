/*
 * Finds release notes this browser has not yet acknowledged and records acknowledgement in
 * localStorage. GetUnacknowledgedReleaseNotes reads a list of version strings from an index and
 * keeps those newer than the stored version. It downloads the HTML for each of them in parallel
 * and returns them in reverse index order. It also remembers the last kept version.
 * AcknowledgeReleaseNotes stores that version, so it has an effect only after a fetch has found
 * unread notes.
 */
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Services;

public class ReleaseNoteService
{
    private const string LOCAL_STORAGE_KEY = "iman:releaseNotes:acknowledgedVersion";
    private const string INDEX_URL = "whatsnew/index.json";
    private const string NAMED_HTTP_CLIENT = "authorizedClient";

    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IJSRuntime _jsRuntime;

    public ReleaseNoteService(IHttpClientFactory httpClientFactory, IJSRuntime jsRuntime)
    {
        _httpClientFactory = httpClientFactory;
        _jsRuntime = jsRuntime;
    }
    /// <summary>
    /// If a later fetch returns early, this field keeps the value from an earlier call.
    /// </summary>
    private string? _latestVersionString;

    public async Task<List<ReleaseNote>> GetUnacknowledgedReleaseNotes()
    {
        try
        {
            var httpClient = _httpClientFactory.CreateClient(NAMED_HTTP_CLIENT);
            var versionStrings = await httpClient.GetFromJsonAsync<List<string>>(INDEX_URL);
            if (versionStrings == null || versionStrings.Count == 0)
            {
                return [];
            }

            // Retrieve the last acknowledged version from local storage
            var acknowledgedVersionString = await _jsRuntime.InvokeAsync<string>("localStorage.getItem", LOCAL_STORAGE_KEY);
            List<string> unacknowledgedVersionStrings;
            // When no version is stored, every listed version counts as unread.
            if (string.IsNullOrEmpty(acknowledgedVersionString))
            {
                unacknowledgedVersionStrings = versionStrings;
            }
            else
            {
                var acknowledgedVersion = new Version(acknowledgedVersionString);
                // Versions are compared as System.Version values, so "1.10" is newer than "1.9". A
                // malformed string throws, and the catch then returns an empty list.
                unacknowledgedVersionStrings = versionStrings.Where(v => new Version(v) > acknowledgedVersion).ToList();
            }

            if (unacknowledgedVersionStrings.Count == 0)
            {
                return [];
            }

            // Store the latest version so it can be persisted when acknowledged
            _latestVersionString = unacknowledgedVersionStrings.Last();

            var tasks = unacknowledgedVersionStrings.Select(async version =>
            {
                // The file name comes from the version, so "1.2" fetches "whatsnew/v1.2.html".
                var markup = await httpClient.GetStringAsync($"whatsnew/v{version}.html");
                return new ReleaseNote(version, markup);
            }).ToList();

            // WhenAll keeps the input order. A single failed download fails the whole call, which
            // then returns an empty list.
            var releaseNotes = await Task.WhenAll(tasks);
            Array.Reverse(releaseNotes);
            return releaseNotes.ToList();
        }
        catch
        {
            // Release notes are a convenience feature; silently suppress failures
            // so that a broken or unreachable index never impacts the user experience.
            return [];
        }
    }

    public async Task AcknowledgeReleaseNotes()
    {
        // If no fetch has found unread notes, there is nothing to store.
        if (string.IsNullOrEmpty(_latestVersionString))
        {
            return;
        }

        await _jsRuntime.InvokeVoidAsync("localStorage.setItem", LOCAL_STORAGE_KEY, _latestVersionString);
    }
}

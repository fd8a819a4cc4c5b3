/*
 * Loads the list of file systems the page can offer for selection when the page initializes. The
 * list is fetched through the "authorizedClient" HTTP client. DefaultFileSystemFallback replaces
 * an empty or null result and is also used when the call throws. FileSystemsLoaded turns true once
 * loading has finished, whether the fetch succeeded or failed.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using Pelrobex.Data.Model.FileSystem;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// File explorer page with initial, optional file system selection.
    /// </summary>
    public partial class FileExplorerPage : ComponentBase
    {
        [Inject]
        protected IHttpClientFactory? HttpClientFactory { get; set; }

        [Parameter]
        public string? pageRoute { get; set; }

        [Parameter]
        public EventCallback<Exception> OnError { get; set; }

        private string? _selectedFileSystemId;
        private IEnumerable<FileSystemDto>? _availableFileSystems;

        protected bool FileSystemsLoaded { get; private set; } = false;

        private async Task LoadFileSystems()
        {
            try
            {
                var httpClient = HttpClientFactory!.CreateClient("authorizedClient");
                var entitiesRelPath = "entityPersistence/FileSystem";
                var fileSystems = await httpClient.GetFromJsonAsync<List<FileSystemDto>>(entitiesRelPath);
                // A null or empty response is treated the same way as a failure and uses the
                // fallback list.
                _availableFileSystems = fileSystems is { Count: > 0 } ? fileSystems : DefaultFileSystemFallback();
            }
            catch (Exception ex)
            {
                // Errors are written to the console and not passed to OnError, so the page keeps
                // going with the fallback.
                Console.WriteLine($"Error loading file systems: {ex.Message}");
                _availableFileSystems = DefaultFileSystemFallback();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadFileSystems();
            // Because LoadFileSystems catches every exception, this line is reached even when the
            // request fails.
            FileSystemsLoaded = true;
        }

    }
}

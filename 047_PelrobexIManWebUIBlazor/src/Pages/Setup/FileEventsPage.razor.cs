/*
 * Loads the file system list once during initialization and uses it to decide whether an edit of a
 * file event in the grid may begin. LoadFileSystems fetches the list through the
 * "authorizedClient" HTTP client. It falls back to DefaultFileSystemFallback when the response is
 * empty or the call fails. HandleActionBegin runs when a grid action starts. It fills null string
 * fields with empty strings and looks up the event's file system in _fileSystems. It cancels the
 * edit when FileSystemWatchEligibility rejects that file system.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.Data.Model.FileEvents;
using Pelrobex.Data.Model.FileSystem;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class FileEventsPage : ComponentBase
    {
        [Inject]
        private FileEventsDataManager? FileEventsDataManager { get; set; }

        [Parameter]
        public string? pageRoute { get; set; }

        [Parameter]
        public EventCallback<Exception> OnError { get; set; }

        [Inject]
        private IHttpClientFactory? HttpClientFactory { get; set; }
        private List<FileSystemDto>? _fileSystems;

        public void HandleActionBegin(ActionEventArgs<FileEventsDto> args)
        {
            try
            {
                // Only BeginEdit is inspected; every other grid request type passes through
                // without changes.
                if (args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit)
                {
                    var fileEvent = args.Data;
                    if (fileEvent != null)
                    {
                        // Each field is checked on its own, so a record where only Password is
                        // null still reaches the edit form with Password set to "" and the other
                        // values kept.
                        fileEvent.Path = fileEvent.Path ?? string.Empty;
                        fileEvent.Filter = fileEvent.Filter ?? string.Empty;
                        fileEvent.Description = fileEvent.Description ?? string.Empty;
                        fileEvent.InstanceId = fileEvent.InstanceId ?? string.Empty;
                        fileEvent.LogonUser = fileEvent.LogonUser ?? string.Empty;
                        fileEvent.Password = fileEvent.Password ?? string.Empty;

                        // If _fileSystems is still null because loading has not finished, or no
                        // entry has this Id, selectedFs is null and the edit proceeds without the
                        // eligibility check.
                        var selectedFs = _fileSystems?
                            .FirstOrDefault(fs => fs.Id == fileEvent.FileSystemId);
                        if (selectedFs != null && !FileSystemWatchEligibility.CanRaiseFileEvents(selectedFs))
                        {
                            // Setting Cancel stops the edit from starting; if CurrentEditForm is
                            // null, no message is shown.
                            args.Cancel = true;
                            CurrentEditForm?.ShowFileSystemIneligible(selectedFs.Description);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler is synchronous, so the error callback is queued through InvokeAsync
                // and not awaited.
                InvokeAsync(async () => await OnError.InvokeAsync(ex));
            }
        }

        private async Task LoadFileSystems()
        {
            try
            {
                var httpClient = HttpClientFactory!.CreateClient("authorizedClient");
                var entitiesRelPath = "entityPersistence/FileSystem";
                _fileSystems = await httpClient.GetFromJsonAsync<List<FileSystemDto>>(entitiesRelPath);
                // The property pattern matches only a non-null list with at least one item, so
                // both a null and an empty response take the fallback.
                _fileSystems = _fileSystems is { Count: > 0 } ? _fileSystems : DefaultFileSystemFallback();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading file systems: {ex.Message}");
                // A failed request, a non-success status or unreadable JSON all end here.
                _fileSystems = DefaultFileSystemFallback();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadFileSystems();
        }

        private SfGrid<FileEventsDto>? Grid { get; set; }
        private FileEventsEditForm? CurrentEditForm { get; set; }
        private DialogSettings? EditDialogSettings { get; set; }

        [Parameter]
        public bool IsTestEnvironment { get; set; }
    }
}

/*
 * Code-behind for a dropdown that fetches file system entries for a scope over a named HTTP client
 * and lets the parent two-way bind the chosen id. A null, empty or failed response falls back to a
 * default list. Only user-driven selections update the id and notify the parent. Loading repeats
 * after the first render and on a panel click.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.Data.Model.FileSystem;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class FileSystemDropdown
{
    [Inject]
    protected IHttpClientFactory HttpClientFactory { get; set; } = null!;

    private IEnumerable<FileSystemDto>? _availableFileSystems;

    [Parameter]
    public string? FileSystemId { get; set; }

    [Parameter]
    public EventCallback<string> FileSystemIdChanged { get; set; }

    [Parameter]
    public bool Disabled { get; set; } = false;

    [Parameter]
    public string? Scope { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            var client = HttpClientFactory.CreateClient("authorizedClient");
            var url = $"entityPersistence/FileSystem?scope={Scope}";
            var fileSystems = await client.GetFromJsonAsync<List<FileSystemDto>>(url);
            // An empty list is replaced by the fallback rather than shown as no options.
            _availableFileSystems = (fileSystems != null && fileSystems.Count > 0) 
                ? fileSystems 
                : DefaultFileSystemFallback();
        }
        catch (Exception ex)
        {
            // Log error for debugging but continue with fallback
            Console.WriteLine($"Error loading file systems: {ex.Message}");
            _availableFileSystems = DefaultFileSystemFallback();
        }
    }

    public async Task OnChangeHandler(ChangeEventArgs<string, FileSystemDto> args)
    {
        // Skips changes not made by the user, so a value set by the parent is not echoed back
        // through FileSystemIdChanged.
        if (args.IsInteracted)
        {
            FileSystemId = args.Value;
            await FileSystemIdChanged.InvokeAsync(args.Value);
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await LoadFileSystems();
        }
    }

    protected async Task OnPanelInfoHandler(Syncfusion.Blazor.Navigations.ClickEventArgs args)
    {
        await LoadFileSystems();
        // Re-renders so the reloaded list appears.
        StateHasChanged();
    }
}

/*
 * Shows error entries that an injected manager keeps as summary and detail collections on the
 * /job-viewer page. On init the manager's entries are cleared and a change callback is registered.
 * Each change rerenders the page and scrolls the summary element to its bottom through a
 * JavaScript module imported on first render. JumpToDetail highlights a summary entry's
 * TransformId and scrolls the detail list to the matching position for two seconds. Disposal
 * unregisters the callback and releases the module.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.Log.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule;

[Route("/job-viewer")]
public partial class JobViewer : IAsyncDisposable
{
    [Inject]
    public IJobViewerManager? JobViewerManager { get; set; }

    [Inject]
    IHttpClientFactory HttpClientFactory { set; get; }

    [Inject]
    private IUrlProvider UrlProvider { set; get; }

    ICollection<ErrorEntry> DetailEntries => JobViewerManager!.DetailEntries;

    ICollection<ErrorEntry> SummaryEntries => JobViewerManager!.SummaryEntries;

    string? SelectedTransformId { set; get; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // JS interop needs a rendered page, so the module loads once here; until it resolves,
            // changes only rerender.
            _scrollerJsObjectReference = await JS.InvokeAsync<Microsoft.JSInterop.IJSObjectReference>("import",
                                    "./js/detail-scroller.js");
        }
    }

    private async Task DetailsHaveChanged()
    {
        StateHasChanged();
        if (_scrollerJsObjectReference != null)
        {
            await _scrollerJsObjectReference.InvokeVoidAsync("scrollToBottom", _summaryElement);
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Clearing happens before the listener is set, so the page starts empty.
        await JobViewerManager!.ClearEntries();
        await JobViewerManager.SetListener(DetailsHaveChanged);
    }

    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        if (JobViewerManager != null)
        {
            // Removing the callback keeps the manager from calling into a disposed page.
            await JobViewerManager.ClearListener();
        }

        if (_scrollerJsObjectReference != null)
        {
            await _scrollerJsObjectReference.DisposeAsync();
        }
    }

    [Inject]
    private Microsoft.JSInterop.IJSRuntime JS { set; get; }


    private ElementReference _detailElement;

    private ElementReference _summaryElement;



    private Microsoft.JSInterop.IJSObjectReference? _scrollerJsObjectReference;


    private async Task JumpToDetail(ErrorEntry summaryEntry)
    {
        try
        {
            SelectedTransformId = summaryEntry.TransformId;
            
            StateHasChanged();
            
            // The index counts entries in ProcessDate order: for details A, B, C with B matching,
            // it ends at 1. With no match it ends on the last entry, and with no details it stays
            // -1.
            int targetIndex = -1;
            
            // Find the index in our local collection to scroll to
            foreach (var detailEntry in DetailEntries.OrderBy(e => e.ProcessDate))
            {
                targetIndex++;
                if (detailEntry.TransformId == summaryEntry.TransformId)
                {
                    break;
                }
            }
            
            // Use JavaScript interop to scroll to the matching entry
            if (_scrollerJsObjectReference != null)
            {
                // Scroll detail section into view
                await _scrollerJsObjectReference.InvokeVoidAsync("scrollToDetailSection", _detailElement);
                
                // Then scroll to the specific entry
                await _scrollerJsObjectReference.InvokeVoidAsync("scrollToEntry", _detailElement, targetIndex);
            }
            
            // Clear selection after 2 seconds
            _ = Task.Delay(2000).ContinueWith(_ =>
            {
                // The continuation runs off the renderer's context, so the rerender goes through
                // InvokeAsync.
                SelectedTransformId = null;
                InvokeAsync(StateHasChanged);
            });
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error in JumpToDetail: {ex.Message}");
        }
    }
}

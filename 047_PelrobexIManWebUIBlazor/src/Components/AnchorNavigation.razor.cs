/*
 * Subscribes to location changes after the first render and unsubscribes on Dispose, so each
 * navigation reruns the fragment lookup; that lookup strips the leading '#' and any ':~:' text
 * directive before asking a JS helper to scroll to the id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Scrolls the section named by the URL fragment into view, on load and
/// whenever the location changes.
/// </summary>
public partial class AnchorNavigation : ComponentBase, IDisposable
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Subscribing only on the first render keeps the handler from being attached once per
            // render.
            NavigationManager.LocationChanged += OnLocationChanged;
            await ScrollToFragment();
        }
    }

    private async void OnLocationChanged(object? sender, LocationChangedEventArgs e)
        => await ScrollToFragment();

    private async Task ScrollToFragment()
    {
        var uri = new Uri(NavigationManager.Uri, UriKind.Absolute);
        var fragment = uri.Fragment;

        if (!fragment.StartsWith('#'))
        {
            return;
        }

        // Drop any text-fragment directive (:~:) and keep the bare id.
        var id = fragment[1..];
        var directive = id.IndexOf(":~:", StringComparison.Ordinal);
        // A directive at index 0 leaves id unchanged: '#:~:text=x' keeps ':~:text=x', while
        // '#intro:~:text=x' gives 'intro'.
        if (directive > 0)
        {
            id = id[..directive];
        }

        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        await JSRuntime.InvokeVoidAsync("Pelrobex.AnchorNavigation.scrollToId", id);
    }

    public void Dispose()
        => NavigationManager.LocationChanged -= OnLocationChanged;
}

using System;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace Pelrobex.IManWebUI.Blazor.Shared
{
    /// <summary>
    /// Code-behind for <see cref="MainLayout"/>.
    /// Dependencies use <c>[Inject] protected</c> properties so Razor markup can access them too.
    /// Additional private services (scoped to this layout) use <c>[Inject] private</c> properties.
    /// </summary>
    public partial class MainLayout : LayoutComponentBase, IDisposable
    {
        // -----------------------------------------------------------------------
        // Injections — [Inject] protected → accessible from both .cs and .razor
        // -----------------------------------------------------------------------
        [Inject] protected IJSRuntime JS { get; set; } = null!;
        [Inject] protected AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;
        [Inject] protected Services.IAuthenticatorService AuthenticatorService { get; set; } = null!;
        [Inject] protected Services.IThemeService ThemeService { get; set; } = null!;

        // -----------------------------------------------------------------------
        // Public / protected state — accessible from both .cs and .razor
        // -----------------------------------------------------------------------
        public bool SidebarExpanded { get; set; } = false;
        /// <summary>
        /// This is assigned by the Razor markup through a component reference and is null until the
        /// first render.
        /// </summary>
        public SetupPanel SetupPanelRef { get; set; } = null!;

        // -----------------------------------------------------------------------
        // Razor-only injections — [Inject] private
        // -----------------------------------------------------------------------
        [Inject] private Microsoft.AspNetCore.Components.WebAssembly.Hosting.IWebAssemblyHostEnvironment Env { get; set; } = null!;
        [Inject] private IServiceProvider ServiceProvider { get; set; } = null!;

        // -----------------------------------------------------------------------
        // Code-behind only — [Inject] private
        // -----------------------------------------------------------------------
        [Inject] private NavigationManager Navigation { get; set; } = null!;

        // -----------------------------------------------------------------------
        // Lifecycle
        // -----------------------------------------------------------------------
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                // Identity is assumed to be non-null; a user without one would throw here instead
                // of being redirected.
                if (!authState.User.Identity!.IsAuthenticated)
                {
                    // A forced load leaves the WebAssembly app and requests the login page from
                    // the server. The code does not return afterwards, so the sidebar and theme
                    // setup below still starts.
                    Navigation.NavigateTo("login", forceLoad: true);
                }

                // This runs only after the first render because JS interop needs the rendered DOM
                // and a ready runtime.
                await JS.InvokeVoidAsync("Pelrobex.SidebarManager.initialize");
                await ThemeService.InitialiseAsync();
            }
        }

        // -----------------------------------------------------------------------
        // Event handlers — protected so the Razor view can bind to them
        // -----------------------------------------------------------------------
        protected async Task OnSidebarStateChanged(bool expanded)
        {
            SidebarExpanded = expanded;
            // The JS side is given the opposite flag, so its meaning is inverted compared with
            // SidebarExpanded.
            await JS.InvokeVoidAsync("Pelrobex.SidebarManager.setSidebarState", !expanded);
            // This is called explicitly so the change shows even when the handler is called from
            // code and not from a UI event.
            StateHasChanged();
        }

        protected async Task ToggleSidebar()
        {
            var isExpanded = await JS.InvokeAsync<bool>("Pelrobex.SidebarManager.toggleSidebar");
            // The JS result is inverted before it is stored, which matches the inverted flag
            // passed to setSidebarState above.
            SidebarExpanded = !isExpanded;
            StateHasChanged();
        }
    }
}

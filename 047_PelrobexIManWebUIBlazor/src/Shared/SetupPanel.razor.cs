/*
 * Shows and hides a setup side panel through JavaScript calls and tracks whether the current user
 * is in the Admin or NonAdmin role. Those role flags are refreshed on init, on every location
 * change and before each Show. Clicking a link runs its href through a route table built once from
 * the assembly's routable components. A match opens that component in a popup, with the route
 * placeholders as its parameters; otherwise the panel hides and the browser navigates to the href.
 * The popup is focused on the render after it is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Shared
{
    public partial class SetupPanel : ComponentBase, IDisposable
    {
        [Inject]
        protected IJSRuntime JS { get; set; }

        [Inject]
        protected NavigationManager Navigation { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationStateTask { get; set; }

        internal bool IsVisible { get; private set; } = false;

        protected bool IsAdmin { get; private set; } = false;
        protected bool IsNonAdmin { get; private set; } = false;
        protected bool IsLoading { get; private set; } = true;

        protected Type _popupType;
        protected string _popupTitle;
        protected Dictionary<string, object> _popupParameters;
        protected ElementReference _popupElement;
        private bool _focusPopupOnRender;

        /// <summary>
        /// Built on first lookup and then reused for the life of the process.
        /// </summary>
        private static readonly Lazy<List<RouteEntry>> ROUTE_ENTRIES = new Lazy<List<RouteEntry>>(BuildRouteEntries);

        internal static bool TryResolveRouteComponent(string href, out Type componentType, out Dictionary<string, object> parameters)
        {
            var segments = href.TrimStart('/').Split('/');
            foreach (var entry in ROUTE_ENTRIES.Value)
            {
                // Segment counts must match exactly, so href "/" becomes one empty segment and
                // matches only a template that trims to empty.
                if (entry.Segments.Length != segments.Length) continue;
                var args = new Dictionary<string, object>();
                bool match = true;
                for (int i = 0; i < entry.Segments.Length; i++)
                {
                    var seg = entry.Segments[i];
                    // For a placeholder, the key is the name before any constraint and the value
                    // is the raw text, so {id:int} against "42" gives id = "42"; the constraint is
                    // not checked.
                    if (seg.StartsWith("{") && seg.EndsWith("}"))
                        args[seg.Trim('{', '}').Split(':')[0]] = segments[i];
                    else if (!string.Equals(seg, segments[i], StringComparison.OrdinalIgnoreCase))
                    { match = false; break; }
                }
                // The first matching entry wins, so the sort order in BuildRouteEntries decides
                // between overlapping templates.
                if (match)
                {
                    componentType = entry.ComponentType;
                    parameters = args;
                    return true;
                }
            }
            componentType = null;
            parameters = null;
            return false;
        }

        private sealed class RouteEntry
        {
            public string[] Segments;
            public Type ComponentType;
            public bool HasParameters;
        }

        private static List<RouteEntry> BuildRouteEntries()
        {
            var entries = new List<RouteEntry>();
            foreach (var type in typeof(SetupPanel).Assembly.GetTypes())
            {
                // Only component types can be opened as a popup, so other types are skipped.
                if (!typeof(IComponent).IsAssignableFrom(type)) continue;
                foreach (var attr in type.GetCustomAttributes<RouteAttribute>(false))
                {
                    var template = attr.Template.TrimStart('/');
                    // Catch-all templates cannot be matched segment by segment, so they are left
                    // out.
                    if (template.Contains("*")) continue;
                    entries.Add(new RouteEntry
                    {
                        Segments = template.Split('/'),
                        ComponentType = type,
                        HasParameters = template.Contains("{")
                    });
                }
            }
            // False sorts before true, so a literal template such as setup/new is tried before
            // setup/{id}; OrderBy is stable within each group.
            return entries.OrderBy(e => e.HasParameters).ToList();
        }

        #region Lifecycle
        protected override async Task OnInitializedAsync()
        {
            Navigation.LocationChanged += OnLocationChanged;
            await UpdateUserRoles();
            await base.OnInitializedAsync();
        }

        private async Task UpdateUserRoles()
        {
            // Without a cascading authentication state, both role flags stay false and IsLoading
            // stays true.
            if (AuthenticationStateTask != null)
            {
                var authState = await AuthenticationStateTask;
                var user = authState.User;
                IsAdmin = user.IsInRole("Admin");
                IsNonAdmin = user.IsInRole("NonAdmin");
                IsLoading = false;
            }
        }

        /// <summary>
        /// This is async void because it is an event handler; StateHasChanged re-renders with the
        /// roles read after the new location.
        /// </summary>
        private async void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            await UpdateUserRoles();
            StateHasChanged();
        }
        #endregion

        internal async Task Show()
        {
            await UpdateUserRoles();
            IsVisible = true;
            StateHasChanged();
            await JS.InvokeVoidAsync("Pelrobex.SidebarManager.showSetupPanel");
        }

        internal async Task Hide()
        {
            IsVisible = false;
            StateHasChanged();
            await JS.InvokeVoidAsync("Pelrobex.SidebarManager.hideSetupPanel");
        }

        protected async Task OnNavigate(SetupPanelLink link)
        {
            // An href that matches no route falls back to real navigation after the panel is
            // hidden.
            if (!TryResolveRouteComponent(link.Href, out var componentType, out var parameters))
            {
                await Hide();
                Navigation.NavigateTo(link.Href);
                return;
            }
            _popupType = componentType;
            _popupParameters = parameters;
            _popupTitle = link.Text;
            // This flag is consumed in OnAfterRenderAsync, once the popup element exists in the
            // rendered output.
            _focusPopupOnRender = true;
            await Hide();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (_focusPopupOnRender && _popupType != null)
            {
                // The flag is cleared before awaiting, so the popup is focused only once per
                // opened link.
                _focusPopupOnRender = false;
                await _popupElement.FocusAsync();
            }
        }
    }
}

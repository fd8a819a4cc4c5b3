/*
 * Code-behind for a Blazor form that edits a system connector record. It lets the user pick a
 * connector and version, refresh the connector metadata, register OAuth authorisation and test the
 * connection. OnParametersSetAsync loads ConnectorsList first, because FindConnectorByAssembly can
 * only match against that list. SelectedConnector, AvailableVersions and VersionComment are then
 * derived from the saved Assembly and ConnectorVersion. The change handlers write the user's
 * choice back into SystemConnector, call SetConnectorAssembly and re-render.
 */
using BlazorMonaco;
using FluentValidation;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Pelrobex.Configuration.Model;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Model;
using Pelrobex.CoreModelAbstract;
using Pelrobex.CoreModelAbstract.Security;
using Pelrobex.Data.Model;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Handlers;
using Pelrobex.IManWebUI.Blazor.Pages.Section;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Stores;
using Pelrobex.JobCategory.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.ResultsComponent.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class SystemConnectorEditForm : ComponentBase
    {
        [Parameter] public SystemConnectorDTO SystemConnector { get; set; }

        [Inject] private MetaDataDataManager MetaDataManager { get; set; }
        [Inject] protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }
        [Inject] protected IOAuthRegistrationHandler OAuthRegistrationHandler { get; set; }

        private bool _newRecord { get; set; }
        /// <summary>
        /// False when no connector is selected; otherwise true if the connector supports either the
        /// connector or the reader role.
        /// </summary>
        private bool CanTestConnection => (SelectedConnector?.SupportsConnector ?? false) || (SelectedConnector?.SupportsReader ?? false);
        /// <summary>
        /// Goes through SelectedConnectorAuthorise, so whether the authorise button applies depends
        /// on the chosen version, not just the connector.
        /// </summary>
        private bool CanAuthorise => SelectedConnectorAuthorise != null;
        /// <summary>
        /// Set only while OnRefreshConnector runs, so the refresh action stays disabled until the
        /// current reload finishes.
        /// </summary>
        private bool CanRefreshConnector => !_refreshingConnector;
        private bool _refreshingConnector;
        public Connector SelectedConnector { get; set; }
        public string VersionComment { get; set; }
        public List<ConnectorVersion> AvailableVersions { get; set; }
        public IEnumerable<Connector> ConnectorsList { get; set; }
        protected TestResult TestResult { get; set; }

        /// <summary>
        /// Returns null for an empty name or an empty or unloaded list. Otherwise it tries three
        /// passes in order, and the first hit wins. For example, if connector A has a version whose
        /// VersionedAssembly is "X" and connector B has ShortenedAssemblyName "X", A is returned.
        /// </summary>
        private Connector FindConnectorByAssembly(string assemblyName) {
            if (string.IsNullOrEmpty(assemblyName) || ConnectorsList == null || !ConnectorsList.Any()) {
                return null;
            }

            Connector matchedConnector = ConnectorsList.FirstOrDefault(c => c.Versions != null && c.Versions.Any(v => v.VersionedAssembly == assemblyName));
            
            if (matchedConnector != null) {
                return matchedConnector;
            }

            // Second pass matches the short assembly name, used when no version-specific assembly
            // matched.
            matchedConnector = ConnectorsList.FirstOrDefault(c => c.ShortenedAssemblyName == assemblyName);
            
            if (matchedConnector != null) {
                return matchedConnector;
            }

            // Last pass only looks at connectors without a short name and also accepts a match on
            // the default version's assembly.
            foreach (var connector in ConnectorsList.Where(c => string.IsNullOrEmpty(c.ShortenedAssemblyName))) {
                if (connector.Versions != null) {
                    if (connector.Versions.Any(v => v.VersionedAssembly == assemblyName)) {
                        return connector;
                    }
                }
                
                if (connector.DefaultVersion != null && connector.DefaultVersion.VersionedAssembly == assemblyName) {
                    return connector;
                }
            }

            return null;
        }

        /// <summary>
        /// Null when no connector is selected. A stored version string that FindVersion cannot
        /// resolve falls back to the default version's config, so the auth config is never taken
        /// from an unknown version.
        /// </summary>
        private ConnectorAuthorise SelectedConnectorAuthorise
        {
            get
            {
                if (SelectedConnector == null)
                    return null;

                // If a version is explicitly selected, use that version's auth config
                if (!string.IsNullOrEmpty(SystemConnector?.ConnectorVersion))
                {
                    var selectedVersion = SelectedConnector.FindVersion(SystemConnector.ConnectorVersion);
                    
                    if (selectedVersion != null)
                        return selectedVersion.ConnectorAuthorise;
                }

                // Otherwise use the default version's auth config
                return SelectedConnector.DefaultVersion?.ConnectorAuthorise;
            }
        }

        public string SystemTypeValue { get; set; }

        /// <summary>
        /// Needs a selected connector with an auth config (see CanAuthorise); with none, reading
        /// AuthoriseId throws a NullReferenceException.
        /// </summary>
        async Task<OAuthRegistrationResponse> RegisterAuthorisation() {
            // This uses the authorise id of the selected version's auth config, falling back to
            // the default version as SelectedConnectorAuthorise does.
            SystemConnectorRegistrationRequest request = new SystemConnectorRegistrationRequest() {
                AuthType = SelectedConnectorAuthorise.AuthoriseId,
                Entity = SystemConnector
            };
            
            // The response from the handler is returned unchanged to the caller.
            return await OAuthRegistrationHandler.Register(request, "RegisterConnectorAuthentication");
        }

        /// <summary>
        /// Runs on every parameter set and reads the factory with reload false; OnRefreshConnector
        /// is the path that forces a reload.
        /// </summary>
        protected override async Task OnParametersSetAsync() {
            await base.OnParametersSetAsync();

            try {
                ConnectorFactoryInstance connectorFactory =
                    await MetaDataManager.GetConnectorFactoryInstance(reload: false);

                // A null factory becomes an empty list, so later Any calls and the dropdown never
                // see null.
                ConnectorsList = connectorFactory?.Connectors ?? [];

                // If we have a saved assembly, try to pre-select it from the available connectors
                if (!string.IsNullOrEmpty(SystemConnector.Assembly) && ConnectorsList.Any()) {
                    SelectedConnector = FindConnectorByAssembly(SystemConnector.Assembly);

                    if (SelectedConnector != null) {
                        // A connector with no Versions gets an empty list, so the version dropdown
                        // always has a non-null source.
                        AvailableVersions = SelectedConnector.Versions?.ToList() ?? new List<ConnectorVersion>();
                        UpdateVersionComment();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only written to the console. The list is emptied, but any
                // previously selected connector is kept.
                Console.WriteLine($"Error in initialization: {ex.Message}");
                ConnectorsList = new List<Connector>();
            }
        }

        private async Task OnConnectorChange(ChangeEventArgs<string, Connector> args) {
            // Programmatic value changes, such as the pre-selection made on load, are ignored so
            // they do not wipe the saved version.
            if (!args.IsInteracted) {
                return;
            }

            SelectedConnector = args.ItemData;

            // Clearing the dropdown leaves the stored version and assembly untouched.
            if (SelectedConnector is null) {
                return;
            }

            // The old version belongs to the previous connector, so it and its comment are cleared
            // before the new version list is loaded.
            SystemConnector.ConnectorVersion = null;
            VersionComment = null;
            AvailableVersions = SelectedConnector.Versions?.ToList() ?? new List<ConnectorVersion>();
            SetConnectorAssembly(SystemConnector);

            await InvokeAsync(StateHasChanged);
        }

        private async Task OnVersionChange(ChangeEventArgs<string, ConnectorVersion> args) {
            if (!args.IsInteracted) {
                return;
            }

            if (args.ItemData is null) {
                return;
            }

            // args.Value is the selected version's key, stored as the record's ConnectorVersion;
            // the comment comes from the chosen item.
            SystemConnector.ConnectorVersion = args.Value;
            VersionComment = args.ItemData.Comment;
            SetConnectorAssembly(SystemConnector);

            await InvokeAsync(StateHasChanged);
        }

        private async Task OnRefreshConnector() {
            // Without a saved assembly there is nothing to look up after reloading, so the refresh
            // does nothing.
            if (string.IsNullOrEmpty(SystemConnector?.Assembly))
                return;
                
            try
            {
                _refreshingConnector = true;
                // Renders once before the awaits so the disabled state shows while loading.
                StateHasChanged();
                
                // Clears the cache for this assembly before fetching the factory with reload true,
                // so the list reflects the refreshed connector.
                await MetaDataManager.InvalidateConnectorCache(SystemConnector.Assembly);
                
                ConnectorFactoryInstance connectorFactory =
                    await MetaDataManager.GetConnectorFactoryInstance(reload: true);

                ConnectorsList = connectorFactory?.Connectors ?? [];

                // Try to pre-select the connector from the available connectors
                SelectedConnector = FindConnectorByAssembly(SystemConnector.Assembly);
                AvailableVersions = SelectedConnector?.Versions?.ToList() ?? new List<ConnectorVersion>();
                UpdateVersionComment();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error refreshing connector: {ex.Message}");
            }
            finally
            {
                // Runs even on error, so the refresh action is always re-enabled.
                _refreshingConnector = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Clears the previous result and sends the record with the current OAuth authorisation id
        /// to the check processor. Any failure, whether a thrown call or a result with Ok false, is
        /// stored in TestResult, rendered, and then rethrown to the caller.
        /// </summary>
        private async Task TestConnection(SystemConnectorDTO systemConnector) {
            TestResult = null;
            SetConnectorAssembly(systemConnector);

            SystemConnectorCheckRequest request = new SystemConnectorCheckRequest {
                SystemConnector = systemConnector,
                AuthorisationId = OAuthRegistrationHandler.OAuthAuthorisationState.AuthorisationId
            };

            try {
                TestResult = await EntityCheckRequestProcessor.Process<SystemConnectorCheckRequest, TestResult>
                    (request, "SystemConnectorCheck");
            }
            catch (Exception ex)
            {
                // Create a test result with the error message
                TestResult = new TestResult
                {
                    Ok = false,
                    ExceptionMessage = ex.Message
                };
                // Re-rendering and yielding before the rethrow lets the failed TestResult appear
                // on screen before the exception leaves this method.
                StateHasChanged();
                await Task.Yield();
                throw;
            }

            if (!TestResult.Ok) {
                StateHasChanged();
                await Task.Yield();
                // A not-Ok result is turned into an exception carrying its message, so callers
                // handle both failure paths the same way.
                throw new Exception(TestResult.ExceptionMessage);
            }
        }
    }
}

/*
 * Builds and starts the browser-hosted app. It mounts the root components, wires sign-in state and
 * the HTTP clients that carry the session, and sets up the Fluxor store and broadcast channel. It
 * then registers the services, clients and grid data managers that pages inject, and runs the
 * host. Registrations only describe how to build each service, so their order does not matter: the
 * audit log client's factory can ask for IAuditLogUrlProvider before that is registered, because
 * nothing is built until first requested.
 */
using Blazor.BroadcastChannel;
using Fluxor;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.InternalServices.AuditLog.Client;

// The admin UI runs in the browser, served by the proxy (028) that also carries its API calls and its
// sign-in: every call goes to the host the app came from.
var builder = WebAssemblyHostBuilder.CreateDefault(args);
// App is rendered into the host page's element with id app; HeadOutlet lets pages add title and
// meta content after the existing head.
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// Copied into a static before the host is built, so it is already set when any service or
// component is created.
GlobalConfig.EnvironmentName = builder.HostEnvironment.Environment;
// The address the app was served from; both HTTP clients take it as their base, so relative
// request paths resolve against the same host.
var baseAddress = new Uri(builder.HostEnvironment.BaseAddress);

// Sign-in state comes from the host's cookie session (api/User); "authorizedClient" calls go through
// AuthorizedHandler, which starts sign-in on a 401.
builder.Services.AddAuthorizationCore();
// Registered once as itself and then forwarded, so code asking for either type gets the same
// instance rather than two separate providers.
builder.Services.AddScoped<HostAuthenticationStateProvider>();
builder.Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<HostAuthenticationStateProvider>());
// Transient because the HTTP client factory builds a fresh handler chain for each pipeline, and a
// delegating handler instance cannot be shared between chains.
builder.Services.AddTransient<AuthorizedHandler>();
builder.Services.AddHttpClient("authorizedClient", client => client.BaseAddress = baseAddress)
    .AddHttpMessageHandler<AuthorizedHandler>();
// The unnamed default client has no AuthorizedHandler, so a 401 on it does not start sign-in;
// IHttpClientFactory.CreateClient() without a name returns this one.
builder.Services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName, client => client.BaseAddress = baseAddress);
// An HttpClient injected directly is the authorized one, created from the factory once per scope.
builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("authorizedClient"));

// Fluxor finds the features, reducers and effects by scanning the assembly that holds App.
builder.Services.AddFluxor(options => options.ScanAssemblies(typeof(App).Assembly));
builder.Services.AddBroadcastChannel();

// Services the pages and components inject.
builder.Services.AddScoped<IUrlProvider, UrlProvider>();
// These are scoped; in a WebAssembly app one scope lasts as long as the app, so each acts as a
// single shared instance for that browser tab.
builder.Services.AddScoped<IAuthenticatorService, AuthenticatorService>();
builder.Services.AddScoped<IUsersService, UsersService>();
builder.Services.AddScoped<IExternalLoginsService, ExternalLoginsService>();
builder.Services.AddScoped<IThemeService, ThemeService>();
builder.Services.AddScoped<IUserOptionsService, UserOptionsService>();
builder.Services.AddScoped<IPathValidationService, PathValidationService>();
builder.Services.AddScoped<IScriptDiagnosticsService, ScriptDiagnosticsService>();
builder.Services.AddScoped<IScriptCatalogueClient, ScriptCatalogueClient>();
builder.Services.AddScoped<IDbWriterMetadataClient, DbWriterMetadataClient>();
builder.Services.AddScoped<IChatService, ChatService>();
builder.Services.AddScoped<ITransformSignaler, TransformSignaler>();
builder.Services.AddScoped<ReleaseNoteService>();
builder.Services.AddScoped<ImanMonacoInterop>();
builder.Services.AddScoped<IFileSystemBrowseService, FileSystemBrowseService>();
builder.Services.AddScoped<IEntityCheckRequestProcessor, EntityCheckRequestProcessor>();
builder.Services.AddScoped<IOAuthRegistrationHandler, OAuthRegistrationHandler>();
builder.Services.AddScoped<ValidatorFactory>();
builder.Services.AddScoped<LookupTableContext>();
builder.Services.AddScoped<IDataManager, RemoteDataSource>();
builder.Services.AddScoped<ISecretRevealClient, SecretRevealClient>();
builder.Services.AddScoped<IMonitoringManager, MonitoringManager>();
builder.Services.AddScoped<IHubConnectionBuilderFactory, HubConnectionBuilderFactory>();
builder.Services.AddScoped<ITransformEventHubConnectionFactory, TransformEventHubConnectionFactory>();
builder.Services.AddScoped<IJobViewerManager, JobViewerManager>();
builder.Services.AddScoped<IScheduleEditManager, ScheduleEditManager>();
builder.Services.AddScoped<IServerTimeProvider, ServerTimeProvider>();
builder.Services.AddScoped<ISchedulingOptionsService, SchedulingOptionsService>();
// The audit log query client calls through the proxy with the signed-in session, as the report data manager does.
builder.Services.AddScoped<IAuditLogHubConnectionFactory, AuditLogHubConnectionFactory>();
// Built by hand so that the client is given the authorized client's name, which makes its calls
// carry the session and the 401 sign-in handling; each scope gets its own
// AuditLogQuerySubscribers.
builder.Services.AddScoped<IAuditLogQueryClient>(sp => new AuditLogQueryClient(sp.GetRequiredService<IHttpClientFactory>(),
    sp.GetRequiredService<IAuditLogUrlProvider>(), sp.GetRequiredService<IAuditLogHubConnectionFactory>(), new AuditLogQuerySubscribers(), "authorizedClient"));
builder.Services.AddScoped<IAuditLogUrlProvider, ProxyAuditLogUrlProvider>();

// Grid and list data sources (Syncfusion adaptors and the managers pages call directly).
builder.Services.AddScoped<AuditLogReportDataManager>();
// Registered as concrete classes, so they are injected by class rather than by interface.
builder.Services.AddScoped<BasicAuthDataManager>();
builder.Services.AddScoped<ConnectorLoadLogDataManager>();
builder.Services.AddScoped<CounterDataManager>();
builder.Services.AddScoped<CustomPropertyDataManager>();
builder.Services.AddScoped<CustomPropertySetDataManager>();
builder.Services.AddScoped<CustomPropertyValueDataManager>();
builder.Services.AddScoped<DesignerIntegrationEssenceDataManager>();
builder.Services.AddScoped<DbConnectionDataManager>();
builder.Services.AddScoped<EmailGroupDataManager>();
builder.Services.AddScoped<FileEventsDataManager>();
builder.Services.AddScoped<FileSystemSetupDataManager>();
builder.Services.AddScoped<FtpDataManager>();
builder.Services.AddScoped<FunctionsDataManager>();
builder.Services.AddScoped<HttpListenerEndpointDataManager>();
builder.Services.AddScoped<HttpListenerWebUserDataManager>();
builder.Services.AddScoped<IntegrationEssenceDataManager>();
builder.Services.AddScoped<LookupDataManager>();
builder.Services.AddScoped<LookupEntryDataManager>();
builder.Services.AddScoped<LookupTableDataManager>();
builder.Services.AddScoped<ManagedDbConnectionDataManager>();
builder.Services.AddScoped<MetaDataDataManager>();
builder.Services.AddScoped<OAuthDataManager>();
builder.Services.AddScoped<PopDataManager>();
builder.Services.AddScoped<SchedulesDataManager>();
builder.Services.AddScoped<SchedulingOptionsDataManager>();
builder.Services.AddScoped<SmtpDataManager>();
builder.Services.AddScoped<SystemConnectorDataManager>();
builder.Services.AddScoped<SystemConnectorTransformDataManager>();
builder.Services.AddScoped<TieredLookupDataManager>();
builder.Services.AddScoped<UserDataManager>();
builder.Services.AddScoped<WebUserDataManager>();
builder.Services.AddScoped<WebserviceBehaviourDataManager>();
builder.Services.AddScoped<WebserviceLookupDataManager>();

// RunAsync renders the root components and keeps running until the app is unloaded.
await builder.Build().RunAsync();

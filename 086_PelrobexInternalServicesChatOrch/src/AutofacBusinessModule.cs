/*
 * Registers the chat orchestrator's components with Autofac: an encryption provider, a
 * configuration provider chosen by a boolean setting, guide loading and prompt building, JSON-file
 * chat history logging and reading, a function-invoking Anthropic chat client, the router and
 * orchestrator services, and HTTP clients for the entity persistence, entity check, job definition
 * and metadata services. Each HTTP client builds its address through BuildServiceUrls, which
 * resolves IConfigurationProvider, and then appends a fixed path. The orchestrator is created per
 * lifetime scope from a per-scope ChatToolRegistry, whose tool objects wrap that scope's clients.
 * The chat client, router, prompt builder and history components are single instances shared by
 * all scopes. Settings under "Chat:" choose the token limit, model names and log folder, and each
 * has a default when it is absent.
 */
using Autofac;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.AI;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Chat.Tools.Guides;
using Pelrobex.InternalServices.ChatOrchestrator.Llm;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Anthropic.SDK;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.InternalServices.ChatOrchestrator;

/// <summary>
/// Autofac module that keeps the application configuration so its registrations can read settings
/// both while Load runs and later, when their lambdas run at resolve time.
/// </summary>
public class AutofacBusinessModule : Module
{
	/// <summary>
	/// Read directly in Load for the configuration-provider choice, and read again inside
	/// registration lambdas, so the chat settings are taken when each component is first built.
	/// </summary>
	private readonly IConfiguration _configuration;

	public AutofacBusinessModule(IConfiguration configuration)
	{
		_configuration = configuration;
	}

	protected override void Load(ContainerBuilder builder)
	{
		builder.RegisterType<WindowsEncryptProvider>().As<IEncryptProvider>().SingleInstance();

		// Only a value that parses as true selects the app-host provider; a missing, unparsable or
		// false value falls through to WindowsConfigurationProvider.
		if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool useAppHostConnection) && useAppHostConnection)
		{
			// The connection string is matched to the constructor parameter named dbConstring, so
			// renaming that parameter stops this value from binding.
			builder.RegisterType<AppHostWindowsConfigurationProvider>()
				.As<IConfigurationProvider>()
				.WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
		}
		else
		{
			// Neither provider registration names a lifetime, so Autofac's default creates a new
			// provider on every resolve, including each BuildServiceUrls call.
			builder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>();
		}

		// Shared for the whole container lifetime, so any state these hold is visible to every
		// scope.
		builder.RegisterType<GuideLoaderService>().AsSelf().SingleInstance();
		builder.RegisterType<SystemPromptBuilder>().AsSelf().SingleInstance();

		// JSON-file logger for chat prompt/response pairs.
		builder.Register(ctx => new JsonFileChatHistoryLogger(
			ResolveHistoryLogDirectory(_configuration),
			ctx.Resolve<Microsoft.AspNetCore.Http.IHttpContextAccessor>(),
			ctx.Resolve<Microsoft.Extensions.Logging.ILogger<JsonFileChatHistoryLogger>>()))
			.As<IChatHistoryLogger>()
			.SingleInstance();

		// Its reader over the same folder, for the chat panel's list of earlier conversations.
		builder.Register(ctx => new JsonFileChatHistoryReader(
			ResolveHistoryLogDirectory(_configuration),
			ctx.Resolve<Microsoft.AspNetCore.Http.IHttpContextAccessor>(),
			new Pelrobex.Utils.FileSystem.Windows.FileSystem()))
			.As<IChatHistoryReader>()
			.SingleInstance();

		// Anthropic chat client wrapped with function invocation.
		builder.Register(ctx => BuildChatClient(_configuration))
			.As<IChatClient>()
			.SingleInstance();

		// Per-scope tool registry: builds ChatTool list from manifest + bound target instances.
		builder.Register(ctx =>
		{
			// All clients come from the current scope, so each tool object below shares that
			// scope's instances, and one client can be handed to several tool classes.
			var bffPersistenceClient = ctx.Resolve<IEntityPersistenceBasicAuthClient>();
			var persistenceClient = ctx.Resolve<IEntityPersistenceWebserviceClient>();
			var entityCheckClient = ctx.Resolve<IEntityCheckClient>();
			var dbConnectionClient = ctx.Resolve<IEntityPersistenceDatabaseConnectionClient>();
			var systemConnectorClient = ctx.Resolve<IEntityPersistenceSystemConnectorClient>();
			var smtpClient = ctx.Resolve<IEntityPersistenceSmtpClient>();
			var ftpClient = ctx.Resolve<IEntityPersistenceFtpClient>();
			var popClient = ctx.Resolve<IEntityPersistencePopClient>();
			var fileSystemClient = ctx.Resolve<IEntityPersistenceFileSystemClient>();
			var lookupClient = ctx.Resolve<IEntityPersistenceLookupClient>();
			var oauthClient = ctx.Resolve<IEntityPersistenceOAuthClient>();
			var countersClient = ctx.Resolve<IEntityPersistenceCountersClient>();
			var emailGroupClient = ctx.Resolve<IEntityPersistenceEmailGroupClient>();
			var metaDataClient = ctx.Resolve<IMetaDataClient>();
			var jobDefinitionClient = ctx.Resolve<IJobDefinitionClient>();
			// Created directly rather than resolved, so each registry gets its own file system
			// object for the CSV and JSON schema tools.
			var localFileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();

			// Flattens the manifest descriptors into name, description and mode-text entries, with
			// the mode turned into text by ToString, for ToolDiscoveryTools to report.
			var entries = ChatToolManifest.Descriptors.Select(d => new ToolDescriptorEntry(d.MethodName, d.Description, d.Mode.ToString())).ToList();

			// The indexer-style initializer assigns rather than adds, so a repeated type key would
			// silently replace the earlier instance instead of throwing.
			var targetInstances = new Dictionary<Type, object>
			{
				[typeof(BasicAuthTools)] = new BasicAuthTools(bffPersistenceClient),
				[typeof(WebserviceBehaviourTools)] = new WebserviceBehaviourTools(persistenceClient, bffPersistenceClient, oauthClient),
				[typeof(EntityCheckTools)] = new EntityCheckTools(entityCheckClient, persistenceClient, dbConnectionClient, lookupClient, bffPersistenceClient, smtpClient, popClient, ftpClient, systemConnectorClient, oauthClient),
				[typeof(IntegrationTools)] = new IntegrationTools(jobDefinitionClient, systemConnectorClient, persistenceClient, dbConnectionClient, emailGroupClient),
				[typeof(DatabaseConnectionTools)] = new DatabaseConnectionTools(dbConnectionClient),
				[typeof(SystemConnectorTools)] = new SystemConnectorTools(systemConnectorClient),
				[typeof(SmtpTools)] = new SmtpTools(smtpClient),
				[typeof(FtpTools)] = new FtpTools(ftpClient),
				[typeof(PopTools)] = new PopTools(popClient),
				[typeof(FileSystemTools)] = new FileSystemTools(fileSystemClient),
				[typeof(SetupItemTools)] = new SetupItemTools(lookupClient, dbConnectionClient, systemConnectorClient, persistenceClient, bffPersistenceClient, smtpClient, ftpClient, popClient, fileSystemClient, oauthClient, countersClient, emailGroupClient),
				[typeof(TargetMetaDataTools)] = new TargetMetaDataTools(metaDataClient, systemConnectorClient),
				[typeof(ToolDiscoveryTools)] = new ToolDiscoveryTools(entries),
				[typeof(MiscellaneousTools)] = new MiscellaneousTools(entityCheckClient),
				[typeof(CsvSchemaTools)] = new CsvSchemaTools(localFileSystem),
				[typeof(JsonSchemaTools)] = new JsonSchemaTools(localFileSystem),
				[typeof(VBScriptFunctionTools)] = new VBScriptFunctionTools(jobDefinitionClient),
			};

			// Because the registration is per lifetime scope, each new scope builds a fresh
			// registry with fresh tool objects and clients.
			return new ChatToolRegistry(targetInstances);
		}).InstancePerLifetimeScope().AsSelf();

		// A single instance, so the router model name is read once, when the router is first
		// resolved.
		builder.Register(ctx => new RouterService(
			ctx.Resolve<IChatClient>(),
			ctx.Resolve<Microsoft.Extensions.Logging.ILogger<RouterService>>(),
			GetRouterModel(_configuration)))
			.AsSelf()
			.SingleInstance();

		// Per scope, so each orchestrator receives its own scope's ChatToolRegistry, while the
		// chat client, prompt builder, router and history logger are shared.
		builder.Register(ctx => new ChatOrchestratorService(
			ctx.Resolve<IChatClient>(),
			ctx.Resolve<ChatToolRegistry>(),
			ctx.Resolve<SystemPromptBuilder>(),
			ctx.Resolve<RouterService>(),
			ctx.Resolve<IChatHistoryLogger>(),
			ctx.Resolve<Microsoft.Extensions.Logging.ILogger<ChatOrchestratorService>>(),
			GetMaxOutputTokens(_configuration),
			GetModel(_configuration)))
			.As<IChatOrchestratorService>()
			.InstancePerLifetimeScope();

		// Each client registration follows this pattern: build a new ServiceUrlBuilder, then join
		// a base URL and a fixed suffix by plain concatenation, so any separator between them has
		// to come from the base URL.
		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceWebserviceClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/WebserviceBehaviour");
		}).As<IEntityPersistenceWebserviceClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceBasicAuthClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/BasicAuth");
		}).As<IEntityPersistenceBasicAuthClient>().InstancePerLifetimeScope();

		// Uses the entity check service's base URL rather than the persistence service's.
		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityCheckClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityCheckServiceUrl + "entityCheck-api/ConnectionTester");
		}).As<IEntityCheckClient>().InstancePerLifetimeScope();

		// The only client here addressed through IManIISWebUIUrl instead of a service URL.
		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new JobDefinitionClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.IManIISWebUIUrl + "IMan/api/jobdefinition");
		}).As<IJobDefinitionClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceDatabaseConnectionClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/DatabaseConnection");
		}).As<IEntityPersistenceDatabaseConnectionClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceSystemConnectorClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/SystemConnection");
		}).As<IEntityPersistenceSystemConnectorClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceSmtpClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/Smtp");
		}).As<IEntityPersistenceSmtpClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceFtpClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/FTP");
		}).As<IEntityPersistenceFtpClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistencePopClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/Pop");
		}).As<IEntityPersistencePopClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceFileSystemClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/FileSystem");
		}).As<IEntityPersistenceFileSystemClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceLookupClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/Lookup");
		}).As<IEntityPersistenceLookupClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceOAuthClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/OAuth");
		}).As<IEntityPersistenceOAuthClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceCountersClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/Counters");
		}).As<IEntityPersistenceCountersClient>().InstancePerLifetimeScope();

		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			return new EntityPersistenceEmailGroupClient(
				ctx.Resolve<ApiClient>(),
				serviceUrlBuilder.EntityPersistenceServiceUrl + "entity-api/EmailGroup");
		}).As<IEntityPersistenceEmailGroupClient>().InstancePerLifetimeScope();

		// Each construction gets a new MetaDataCache, so cached metadata lasts only as long as the
		// scope that owns the client.
		builder.Register(ctx =>
		{
			var serviceUrlBuilder = BuildServiceUrls(ctx);
			var urlProvider = new MetaDataUrlProvider(serviceUrlBuilder.MetaDataServiceUrl + "metadata-api");

			return new MetaDataClient(urlProvider, ctx.Resolve<ApiClient>(), new MetaDataCache());
		}).As<IMetaDataClient>().InstancePerLifetimeScope();
	}

	/// <summary>
	/// Called by every client registration, each time creating a new configuration provider,
	/// certificate service factory and URL builder.
	/// </summary>
	private static ServiceUrlBuilder BuildServiceUrls(IComponentContext ctx)
	{
		var configProvider = ctx.Resolve<IConfigurationProvider>();
		return new ServiceUrlBuilder(new CertificateServiceFactory(configProvider));
	}

	/// <summary>
	/// Runs when IChatClient is first resolved, not while Load runs, so a missing key surfaces as
	/// an InvalidOperationException on that first resolve; the Messages client is wrapped with
	/// function invocation so tool calls the model returns are executed and their results sent
	/// back.
	/// </summary>
	private static IChatClient BuildChatClient(IConfiguration configuration)
	{
		// Place an Anthropic API key in appsettings.json under "Chat:Anthropic:ApiKey"
		// or set the IMAN_ANTHROPIC_API_KEY environment variable.
		var apiKey = configuration["Chat:Anthropic:ApiKey"];
		// A blank or whitespace-only setting counts as missing, so the environment variable is
		// tried.
		if (string.IsNullOrWhiteSpace(apiKey))
		{
			apiKey = Environment.GetEnvironmentVariable("IMAN_ANTHROPIC_API_KEY");
		}

		if (string.IsNullOrWhiteSpace(apiKey))
		{
			throw new InvalidOperationException(
				"Anthropic API key not configured. Set Chat:Anthropic:ApiKey in appsettings.json or the IMAN_ANTHROPIC_API_KEY environment variable.");
		}

		var client = new AnthropicClient(new APIAuthentication(apiKey));
		return client.Messages.AsBuilder()
			.UseFunctionInvocation()
			.Build();
	}

	/// <summary>
	/// Accepts only a positive integer: "8192" gives 8192, while a missing key, "0", "-5" or "abc"
	/// all give 4096.
	/// </summary>
	private static int GetMaxOutputTokens(IConfiguration configuration)
	{
		var raw = configuration["Chat:Anthropic:MaxOutputTokens"];
		if (int.TryParse(raw, out var value) && value > 0)
		{
			return value;
		}
		return 4096;
	}

	/// <summary>
	/// Only a missing key falls back to the default; unlike the token limit, any configured text is
	/// passed through without checks.
	/// </summary>
	private static string GetModel(IConfiguration configuration)
	{
		return configuration["Chat:Anthropic:Model"] ?? "claude-sonnet-4-6";
	}

	/// <summary>
	/// Falls back in order: the router model setting, then the main model setting, then a built-in
	/// name, so setting only the main model makes the router use it too.
	/// </summary>
	private static string GetRouterModel(IConfiguration configuration)
	{
		return configuration["Chat:Anthropic:RouterModel"]
			?? configuration["Chat:Anthropic:Model"]
			?? "claude-haiku-4-5-20251001";
	}

	/// <summary>
	/// Both the history logger and reader call this, so they share one folder as long as the
	/// working directory does not change between their resolves.
	/// </summary>
	private static string ResolveHistoryLogDirectory(IConfiguration configuration)
	{
		var configured = configuration["Chat:HistoryLogDirectory"];
		if (!string.IsNullOrWhiteSpace(configured))
		{
			// A relative setting such as "logs" resolves against the current working directory,
			// giving "<cwd>/logs", not a path under the application's own folder.
			return Path.IsPathRooted(configured)
				? configured
				: Path.Combine(Directory.GetCurrentDirectory(), configured);
		}

		// A missing or blank setting gives "<cwd>/ChatLogs".
		return Path.Combine(Directory.GetCurrentDirectory(), "ChatLogs");
	}
}

/*
 * Sets up the web application at startup and handles its per-request lifecycle. Application_Start
 * fills one Autofac container, adding production-only OpenIddict token validation, and hands it to
 * WebForms property injection, WCF hosting and Web API. GetSessionBuilder lazily builds the shared
 * ContextualSessionBuilder from that container, so the container must exist before a builder is
 * first needed. Each request binds a session in BeginRequest and unbinds it on every path through
 * EndRequest. EndRequest and Application_Error turn 401s, 403/404s and unhandled exceptions into a
 * login script, redirects to known screens, or the global error page.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Autofac.Integration.Wcf;
using Autofac.Integration.Web;
using Autofac.Integration.WebApi;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;
using OpenIddict.Validation;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Connectors;
using Pelrobex.Data.Model;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Windows.Implementation;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Dependencies;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public class Global : NHSessionApplication2, IContainerProviderAccessor
    {

        public IContainerProvider ContainerProvider
        {
            get { return _containerProvider; }
        }

        public static IContainerProvider _containerProvider;

        protected override void Application_Start()
        {
            if (Debugger.IsAttached)
                Debugger.Break();

            WebHostEnvironment _HostingEnvironment = new WebHostEnvironment();
            IServiceCollection serviceCollection = new ServiceCollection();

            // Only production registers OpenIddict validation; elsewhere serviceCollection stays
            // empty, so Populate below adds nothing.
            if (_HostingEnvironment.IsProduction())
            {
                // Read before the options lambda, so a missing or empty secret throws
                // InvalidOperationException and startup fails at once.
                string clientSecret = GetWebFormClientSecret();


                // Register the OpenIddict validation components.  Write the issuer here based on the authorization server live runtime location
                serviceCollection.AddOpenIddict().AddValidation(options =>
                {
                    ServiceUrlBuilder authServiceUrlBuilder = new ServiceUrlBuilder(new CertificateServiceFactory(new WindowsConfigurationProvider()));
                    options.SetIssuer(authServiceUrlBuilder.AuthorizationServiceUrl);

                    // Tokens must name "webform_server" as an audience and are checked by
                    // introspection, using the same client id and the secret read above.
                    options.AddAudiences("webform_server");

                    options.UseIntrospection()
                        .SetClientId("webform_server")
                        .SetClientSecret(clientSecret);

                    options.UseSystemNetHttp();
                    // Active OWIN authentication validates the bearer token on each request
                    // without waiting for a challenge.
                    options.UseOwin().UseActiveAuthentication();
                });
            }

            var builder = new ContainerBuilder();

            builder.RegisterSessionBuilder()
                .RegisterForWeb()
                .RegisterNonCacheableVBScript()
                .RegisterConfigurationServices()
                .RegisterDatabaseServices()
                .RegisterMessageQueueHttpContextFactory();

            builder.RegisterType<AuditProxy>().As<ITransformAuditController>();

            builder.RegisterType<SystemConnectorFactory>();
            builder.RegisterType<ManagedDatabaseConnectionFactory>()
                .AsImplementedInterfaces()
                .AsSelf();

            builder.RegisterMetaData();

            builder.RegisterDataServiceClient();

            builder.RegisterType<VbScriptEvaluatorLoader>();
            builder.RegisterType<CustomPropertyHelper>();

            builder.RegisterType<MessageSystem>().As<IMessageSystem>();

            builder.RegisterType<ObjectLoaderProvider>()
                .AsSelf();

            // The container creates its own single ServiceCollection for IServiceCollection; it is
            // not the serviceCollection filled above.
            builder.RegisterType<ServiceCollection>()
                .As<IServiceCollection>()
                .SingleInstance();

            // The factory creates a new provider on every resolve, since no lifetime is set.
            builder.Register((c) =>
            {

                return new HttpContextUserAuthorizationProvider();
            }).As<IClientAuthenticationHeaderProvider>();

            builder.RegisterType<ApiClient>();

            builder.RegisterHttpClient();
            builder.RegisterHttpConnection();
            builder.RegisterType<HttpContextUserAccessor>().As<IHttpContextUserAccessor>().SingleInstance();

            //Register the strategy in the container
            builder.RegisterType<SystemWebClaimsMultitenantStrategy>()
                .As<Autofac.Multitenant.ITenantIdentificationStrategy>()
                .InstancePerLifetimeScope();

            //Register the tenant provider
            builder.RegisterType<TenantProvider>()
                .As<ITenantProvider>()
                .InstancePerLifetimeScope();

            builder.RegisterType<WindowsConfigurationProvider>()
                .As<IConfigurationProvider>();

            builder.RegisterType<JobDefinitionLoader>()
                .As<IJobDefinitionLoader>()
                .AsSelf();

            builder.RegisterLicenseProvider();

            builder.RegisterApiControllers(Assembly.GetExecutingAssembly());
            builder.RegisterType<Lazy<ILoadedJobDefinitionManager>>().AsSelf();

            builder.RegisterType<InMemoryJobDefinitionStore>().SingleInstance();
            // AutoActivate creates the auto-saver when the container is built, not when it is
            // first requested; SingleInstance keeps that one instance.
            builder.RegisterType<InMemoryJobDefinitionAutoSaver>().AutoActivate().SingleInstance();
            builder.RegisterType<InMemoryLoadedJobDefinitionManager>().As<ILoadedJobDefinitionManager>();

            builder.RegisterType<UserProvider>().As<Pelrobex.Data.Repository.IUserProvider>().InstancePerLifetimeScope();


            // Copies the OpenIddict registrations from serviceCollection into Autofac, so it must
            // follow the production block that fills the collection.
            builder.Populate(serviceCollection);

            // Each resolve of GetConnector blocks on the metadata client to fetch a connector
            // factory. It returns a delegate that looks up connectors in that factory by assembly.
            builder.Register<GetConnector>((c) =>
            {
                IMetaDataClient metaData = c.Resolve<IMetaDataClient>();
                ConnectorFactoryInstance clientFactory = AsyncHelpers.RunSync(() => metaData.GetConnectorFactory());

                return (assembly) =>
                {
                    return clientFactory.GetConnector(assembly);
                };
            });

            IContainer container = builder.Build();

            // Must be set before base.Application_Start, because GetSessionBuilder reads
            // _containerProvider to resolve the tenant and configuration providers.
            _containerProvider = new ContainerProvider(container);

            // Lets Autofac-hosted WCF services resolve their dependencies from the same container.
            AutofacHostFactory.Container = container;

            base.Application_Start();

            // Mono's System.Web.Extensions has no ScriptResourceMapping: there the mapping is skipped.
            try { MapLocalJQuery(); } catch (TypeLoadException) { }

            

            // Attribute routes are mapped before the conventional "api/{controller}/{id}" route,
            // whose id may be left out. Controllers are then built by Autofac.
            GlobalConfiguration.Configure(config =>
            {
                config.MapHttpAttributeRoutes();
                config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = System.Web.Http.RouteParameter.Optional });
                config.DependencyResolver = new AutofacWebApiDependencyResolver(container);
            });

            // Web API JSON output uses camelCase property names.
            GlobalConfiguration.Configuration.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            RouteConfig.RegisterRoutes(System.Web.Routing.RouteTable.Routes);
        }

        static void MapLocalJQuery()
        {
            //Use our local copy instead
            ScriptManager.ScriptResourceMapping.AddDefinition("jquery", new ScriptResourceDefinition
            {
                Path = "/js/jquery-3.6.1.min.js"
            });
        }

        /// <summary>
        /// The provider returns a JSON object of client ids to secrets; only the "webform_server"
        /// entry is returned. An empty provider result, a null dictionary, a missing key or an
        /// empty value each throw InvalidOperationException.
        /// </summary>
        static string GetWebFormClientSecret()
        {
            IEncryptProvider provider = new WindowsEncryptProvider();
            string encryptedJson = provider.GetClientSecret();

            if (string.IsNullOrEmpty(encryptedJson))
                throw new InvalidOperationException("No client secrets available from WindowsEncryptProvider.");

            // Deserialize the decrypted JSON into a dictionary
            var secrets = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(encryptedJson);

            // Retrieve the secret for the web form server
            if (secrets == null || !secrets.TryGetValue("webform_server", out var webFormSecret) || string.IsNullOrEmpty(webFormSecret))
                throw new InvalidOperationException("Client secret for 'webform_server' not found in the encrypted client-secret dictionary.");

            return webFormSecret;
        }

        protected void Session_Start(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Binds a per-request session that EndRequest unbinds. A bind failure is swallowed, so the
        /// request still runs.
        /// </summary>
        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;

            try
            {
                ContextualSessionBuilder.BindSession(context);
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Paths under "~/api" get Required session state, so Web API controllers there can read
        /// the session.
        /// </summary>
        protected void Application_PostAuthorizeRequest()
        {
            // The configuration file of web.config contains the configurations for the following path such that
            // the target handlers (WebServiceHandlerFactory/ScriptHandlerFactory) can get the proper SessionStateBehavior. 
            if (HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.StartsWith("~/api"))
            {
                HttpContext.Current.SetSessionStateBehavior(System.Web.SessionState.SessionStateBehavior.Required);
            }
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            // The status code is captured before the 401 branch changes the response; the later
            // 4xx check uses this captured value.
            int code = context.Response.StatusCode;
            // A 401 suppresses the forms-auth redirect and replaces the body with a script that
            // sends the top window, or this window if there is none, to /login. The current
            // absolute URL is escaped into returnUrl, so "/" becomes "%2F" and "?" becomes "%3F".
            if (context.Response.StatusCode == 401)
            {
                context.Response.SuppressFormsAuthenticationRedirect = true;
                string currentUrl = Uri.EscapeDataString(context.Request.Url.AbsoluteUri); // URL-encode the full URL
                // The condition is the constant true, so the "prompt=login&returnUrl=" form is
                // always used.
                string prompt = true ? "prompt=login&returnUrl=" : "returnUrl=";
                
                string loginUrl = $"/login?{prompt}{currentUrl}"; // Pass the full URL as the returnUrl

                string script = $@"
                                <script>
                                    var loginUrl = '{loginUrl}';
                                    if (window.top) {{
                                        window.top.location.href = loginUrl;
                                    }} else {{
                                        window.location.href = loginUrl;
                                    }}
                                </script>";
                context.Response.Clear();
                context.Response.ContentType = "text/html";
                context.Response.Write(script);
                try
                {
                    // Unbinds before Response.End, because End stops this handler and the unbind
                    // at the bottom would not run.
                    ContextualSessionBuilder.UnbindSession(context);
                }
                catch (Exception)
                {
                }
                context.Response.End();
            }
            // Error codes on URLs whose raw text has no "api" clear the server error and bypass
            // IIS custom error pages; API responses keep their status codes.
            if (code >= 400 && !context.Request.RawUrl.Contains("api"))
            {
                context.Server.ClearError();
                context.Response.TrySkipIisCustomErrors = true;

                // A 403 or 404 becomes a redirect to a known screen chosen from the request path.
                // The session is unbound here because the return skips the UnbindSession call below.
                if (code == 403 || code == 404)
                {
                    //The downside here is that i loss the history, so once they go to another screen its impossible to go back to where they were
                    try
                    {
                        ContextualSessionBuilder.UnbindSession(context);
                    }
                    catch (Exception)
                    {
                    }
                    // For example, a 404 on "/Schedule/Old" redirects to "~/Schedule/Scheduler".
                    Response.Redirect(GetKnownPath(context.Request.Path));
                    return;
                }
            }

            // Runs for every response not ended or redirected above, which keeps BeginRequest's
            // binding paired with an unbind.
            try
            {
                ContextualSessionBuilder.UnbindSession(context);
            }
            catch (Exception exc)
            {
            }
        }

        protected void Session_End(Object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Unhandled errors: a 404 HttpException redirects to a known screen; anything else is
        /// stored in the session when one exists, and the global exception page is shown.
        /// </summary>
        protected void Application_Error(Object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            // Handle specific exception.
            HttpException httpExc = exc as HttpException;
            if (httpExc != null)
            {
                if (httpExc.GetHttpCode() == 404)
                {
                    // The exception message is used as the path hint, so the screen is chosen from
                    // whichever keyword that text contains.
                    string newPath = GetKnownPath(httpExc.Message);
                    Server.ClearError();
                    Response.Redirect(newPath);
                    return;
                }

            }

            // Set status code for other cases
            if (httpExc == null || httpExc.ErrorCode == 500)
            {
                // Applies when the exception is not an HttpException or its ErrorCode equals 500.
                Response.TrySkipIisCustomErrors = true;
            }
       
            
            // Session can be null here, for example when the request has no session state, and
            // then nothing is stored.
            if (exc != null && HttpContext.Current.Session != null)
            {
                HttpSessionHelper.SetSessionVariable(Resources.IManAdmin.SESS_VAR_GLOB_EXCEPTION, exc);
            }

            // Skips the error-page redirect when a redirect is already under way, such as one
            // started by a page before the error.
            if ((!Response.IsRequestBeingRedirected))
                Response.Redirect("~/" + Resources.IManAdmin.PAGE_GLOB_EXCEPTION_HANDLER);

            // Clear the error from the server.
            Server.ClearError();
        }
        /// <summary>
        /// Only matters where we have a 403 or 404 because we are still part of the web application but they are trapped elswhere
        /// Returns the new path reather than redirecting because may want to call a method to try and extract the odl path?
        /// </summary>
        /// <param name="pathHint"></param>
        /// <returns></returns>
        static string GetKnownPath(string pathHint)
        {
            // Lowercasing makes the keyword checks case-insensitive. Order matters:
            // "/DesignSchedule" matches "design" first, and "/TransformSetup/x" is excluded from
            // Setup and falls through to the Designer default.
            pathHint = pathHint.ToLowerInvariant();
            if (pathHint.Contains("design"))
            {
                return "~/Design/Designer";
            }
            else if (pathHint.Contains("schedule"))
            {
                return "~/Schedule/Scheduler";
            }
            else if (pathHint.Contains("setup") && !pathHint.Contains("transformsetup"))
            {
                return "~/Setup/Setup";
            }
            else
            {
                return "~/Design/Designer";
            }
        }

        protected override ISessionBuilder GetSessionBuilder()
        {

            // The builder is kept in the static SessionBuilderFactory.CurrentBuilder, so it is
            // built once from the container and then reused by later calls.
            if (SessionBuilderFactory.CurrentBuilder is null)
            {
                IConfigurationProvider provider = _containerProvider.ApplicationContainer.Resolve<IConfigurationProvider>();

                SessionBuilderFactory.CurrentBuilder = new ContextualSessionBuilder(_containerProvider.ApplicationContainer.Resolve<ITenantProvider>(), provider);
            }

            return SessionBuilderFactory.CurrentBuilder;
        }

    }
}

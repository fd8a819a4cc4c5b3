/*
 * Hosts a web front end that serves a Blazor WebAssembly app, signs users in with cookies through
 * an OpenIddict client, and forwards API calls through YARP with the user's tokens attached. Main
 * and RunAsync are two entry points that follow the same sequence: GetBuilder, set Configuration,
 * AddServiceDefaults, ConfigureServices, Build, Configure, run. ConfigureServices reads the static
 * Configuration and fills the static _authorizationServiceUri, which the security-header
 * middleware built in Configure then reads on each request. On the proxy path, the request
 * transform strips auth cookies and passes the cookie ticket's tokens to the replaced forwarder
 * client factory. When a response comes back as a TokenRefreshingHttpResponseMessage, the response
 * transform writes the new tokens back into the cookie.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.ReverseProxy.Yarp.Helpers;
using Pelrobex.ReverseProxy.Yarp.Models;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Implementation.Secrets;
using Quartz;
using Serilog;
using OpenIddict.Client;
using OpenIddict.Client.AspNetCore;
using OpenIddict.Client.SystemNetHttp;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Yarp.ReverseProxy.Forwarder;
using Yarp.ReverseProxy.Transforms;
using System.Net.Http;
using Microsoft.Extensions.Configuration;

using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.ReverseProxy.Yarp
{
    public class Program
    {
        /// <summary>
        /// Holds the issuer of the "yarppkce" client application. It is null until
        /// ConfigureServices runs, and the CSP middleware reads it on every request.
        /// </summary>
        private static Uri? _authorizationServiceUri;
        /// <summary>
        /// Both entry points must assign this before calling ConfigureServices, because
        /// ConfigureServices reads its settings from this property rather than from a parameter.
        /// </summary>
        public static IConfiguration Configuration { get; private set; } = default!;

        public static void Main(string[] args)
        {
          var builder = GetBuilder();

          Configuration = builder.Configuration;

          builder.AddServiceDefaults();

          ConfigureServices(builder.Services);

          builder.WebHost.ConfigureCustomKestrel(WebConstants.YarpServicePortHttp, false);

          var app = builder.Build();

          Configure(app);

          app.Run();
        }
        
        /// <summary>
        /// A startup-only configuration provider is created alongside the scoped one, because no
        /// service provider exists yet while options are being built here.
        /// </summary>
        private static void ConfigureServices(IServiceCollection services)
        {
          bool isAppHost;

          // TryParse leaves isAppHost false when the key is missing or not a boolean. For example,
          // "yes" gives false, which selects the non-app-host branch.
          bool.TryParse(Configuration[UtilsRsrc.AppHostTest], out isAppHost);

          string connectionString = string.Empty;
          if (isAppHost)
          {
            connectionString = Configuration[UtilsRsrc.AppHostConnectionString];
            services.AddScoped<IConfigurationProvider>(sp => new AppHostWindowsConfigurationProvider(connectionString));
          }
          else
          {
            connectionString = Configuration[UtilsRsrc.ConnectionString];
            services.AddScoped<IConfigurationProvider, WindowsConfigurationProvider>();
          }

          var startupConfiguration = isAppHost ? new AppHostWindowsConfigurationProvider(connectionString) : (IConfigurationProvider)new WindowsConfigurationProvider();

          services.AddSingleton<IKeyHierarchyReadinessValidator>(_ => new KeyHierarchyReadinessValidator(startupConfiguration));
          services.AddSingleton<IKeyHierarchyStatusSource, KeyHierarchyStatusCache>();

          services.AddScoped<IHostingCertificateServiceFactory, CertificateServiceFactory>();

          services.AddScoped<ServiceUrlBuilder>();

          // GetValue<bool> yields false when the key is absent. RunAsync sets it to "true" before
          // this runs, so only the worker path adds the controller assembly as an application part
          // and registers the controllers as services.
          var hostedByWorker = Configuration.GetValue<bool>("HostedByWorkerService");
          if (hostedByWorker)
          {
            services.AddControllersWithViews()
                .AddApplicationPart(typeof(AuthenticationController).Assembly)
                .AddControllersAsServices();
          }
          else
          {
            services.AddControllersWithViews();
          }

          services.AddRazorPages();

          // The same connection string chosen above backs this context. UseOpenIddict adds the
          // entity sets that the OpenIddict Entity Framework stores configured in AddCore depend
          // on.
          services.AddDbContext<ApplicationDbContext>(options =>
          {
            options.UseSqlServer(connectionString);
            
            options.UseOpenIddict();
          }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);

          services.AddAntiforgery(options =>
          {
            options.HeaderName = "X-XSRF-TOKEN";
            // The __Host- prefix is only accepted by browsers on Secure cookies, and SameSite None
            // also requires Secure, so SecurePolicy must stay Always.
            options.Cookie.Name = "__Host-X-XSRF-TOKEN";
            options.Cookie.SameSite = SameSiteMode.None;
            options.Cookie.SecurePolicy = CookieSecurePolicy.Always;
          });

          // Configure ASP.NET Core authentication using encrypted locally stored cookies.
          services.AddAuthentication("Cookies").AddCookie(options =>
          {
            options.Cookie.Name = "PelrobexCookie";
            options.LoginPath = "/login";
            options.LogoutPath = "/logout";
            // The same eight hours is reapplied by hand when the response transform re-signs the
            // cookie, so both values must change together.
            options.ExpireTimeSpan = TimeSpan.FromHours(8);
            options.Cookie.SameSite = SameSiteMode.None;
            options.Cookie.SecurePolicy = CookieSecurePolicy.Always;
          });

          // Register the Quartz.NET service with an in-memory store.
          services.AddQuartz(options =>
          {
            options.UseSimpleTypeLoader();
            // OpenIddict's Quartz integration schedules its jobs in this scheduler. With an
            // in-memory store, scheduled state does not survive a restart.
            options.UseInMemoryStore();
          });
          services.AddQuartzHostedService(options =>
          {
            // Makes host shutdown wait for running jobs instead of interrupting them.
            options.WaitForJobsToComplete = true;
          });

          OpenIdDictApplicationSetUp applicationSetting;
          // Reads issuer, client id and secret for client id "yarppkce" using the connection
          // string picked above. These values feed both the client registration and the CSP
          // issuer.
          applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("yarppkce", isAppHost, connectionString);

          _authorizationServiceUri = new Uri(applicationSetting.Issuer, UriKind.Absolute);

          services.AddOpenIddict()
            .AddCore(options =>
            {
              options.UseEntityFrameworkCore()
                     .UseDbContext<ApplicationDbContext>();

              options.UseQuartz();
            })
            .AddClient(options =>
            {
              // The setting is read as milliseconds, so "600000" gives a 10-minute state token. A
              // missing key converts to 0, and non-numeric text throws during startup.
              var stateTokenLifetime = Convert.ToDouble(Configuration[UtilsRsrc.StateTokenLifeTime]);
              options.SetStateTokenLifetime(TimeSpan.FromMilliseconds(stateTokenLifetime));

              // The refresh token flow is what allows the stored refresh_token to be exchanged for
              // new tokens, which the response transform then saves.
              options.AllowAuthorizationCodeFlow()
                     .AllowRefreshTokenFlow();

              // Both certificates arrive as strings from the startup provider and are converted
              // before being registered.
              IAuthServerCredentials authServerCredentials = new WindowsEncryptProvider(startupConfiguration);

              options
              .AddEncryptionCertificate(CertificateService.ConvertStringToCertificate(authServerCredentials.AuthEncryptionCertificate))
              .AddSigningCertificate(CertificateService.ConvertStringToCertificate(authServerCredentials.AuthSigningCertificate));

              // The passthrough options let the redirection callbacks reach application endpoints
              // after OpenIddict validates them. Status code pages integration lets OpenIddict
              // errors flow into the re-execute handler at /OpenIdDictError.
              options.UseAspNetCore()
                    .EnableStatusCodePagesIntegration()
                    .EnableRedirectionEndpointPassthrough()
                    .EnablePostLogoutRedirectionEndpointPassthrough();

              options.UseSystemNetHttp()
                    .SetProductInformation(typeof(Program).Assembly);

              // The offline_access scope is the standard OpenID Connect way to request a refresh
              // token. The redirect URIs are relative and must match the callback routes that the
              // application serves.
              options.AddRegistration(new OpenIddictClientRegistration
              {
                Issuer = new Uri(applicationSetting.Issuer, UriKind.Absolute),
                ClientId = applicationSetting.ClientId,
                ClientSecret = applicationSetting.ClientSecret,
                Scopes = { "offline_access",
                            "profile",
                            "openid",
                            "roles",
                            "yarppkce_scope",
                            "entity_persistence_scope",
                            "fileOperations_scope",
                            "metaData_scope",
                            "entityCheck_scope",
                            "logService_scope",
                            "dataService_scope",
                            "oauthBff_scope",
                            "webform_scope",
                            "integration_scope",
                            "auditLog_scope",
                            "chatOrchestrator_scope"},
                RedirectUri = new Uri("callback/login/local", UriKind.Relative),
                PostLogoutRedirectUri = new Uri("callback/logout/local", UriKind.Relative)
              });
            });

          services.AddAuthorization(options =>
          {
            // The policy accepts only the "Cookies" scheme, so a request is authorized only when
            // its cookie ticket is valid.
            options.AddPolicy("CookieAuthenticationPolicy", builder =>
            {
              builder.AddAuthenticationSchemes("Cookies");
              builder.RequireAuthenticatedUser();
            });
          });

          // Routes and clusters are read once here and held in memory. Later changes to their
          // source are not picked up without a restart.
          services.AddReverseProxy()
              .LoadFromMemory(ReverseProxyConfigurationProvider.GetRouteConfigs(), ReverseProxyConfigurationProvider.GetClusterConfigs())
              .AddTransforms(builder =>
              {
                builder.AddRequestTransform(async context =>
                {
                  // Remove auth cookie before forwarding to backend API to avoid unwanted
                  // interactions and reduce header size.
                  context.ProxyRequest.Headers.Remove("Cookie");
                  // Remove auth cookies cookie while preserving other cookie values
                  if (context.HttpContext.Request.Headers.TryGetValue("Cookie", out var cookies))
                  {
                    // Cookies are split on "; " and matched by name prefix, so any cookie whose
                    // name starts with "PelrobexCookie" or "X-XSRF-TOKEN" is dropped as well.
                    var remainingCookies = cookies.ToString().Split("; ")
                        .Where(c => !c.StartsWith("PelrobexCookie") && !c.StartsWith("X-XSRF-TOKEN"))
                        .ToArray();

                    // For example, "PelrobexCookie=a; theme=dark" is forwarded as "theme=dark".
                    // "PelrobexCookie=a" alone leaves the proxied request with no Cookie header.
                    if (remainingCookies.Length != 0)
                    {
                      context.ProxyRequest.Headers.Add("Cookie", string.Join("; ", remainingCookies));
                    }
                  }

                  // Authenticating decrypts the cookie ticket. Its tokens are passed as request
                  // options, not headers, so the forwarder's HTTP client can read them. Anonymous
                  // requests have null Properties and get no options.
                  var authenticateResult = await context.HttpContext.AuthenticateAsync("Cookies");

                  if (authenticateResult?.Properties != null)
                  {
                    context.ProxyRequest.Options.Set(new HttpRequestOptionsKey<string?>("backchannel_access_token"), authenticateResult?.Properties.GetTokenValue("backchannel_access_token"));

                    context.ProxyRequest.Options.Set(new HttpRequestOptionsKey<string?>("backchannel_access_token_expiration_date"), authenticateResult?.Properties.GetTokenValue("backchannel_access_token_expiration_date"));

                    context.ProxyRequest.Options.Set(new HttpRequestOptionsKey<string?>("refresh_token"), authenticateResult?.Properties.GetTokenValue("refresh_token"));
                  }
                });

                // Add response transform to update the HttpContext with refreshed tokens
                builder.AddResponseTransform(async context =>
                {
                  // Only responses produced by the token-refreshing client carry new tokens. Every
                  // other response passes through untouched.
                  if (context.ProxyResponse is not TokenRefreshingHttpResponseMessage response)
                  {
                    return;
                  }

                  // Get the current authentication result to access the Properties
                  var authResult = await context.HttpContext.AuthenticateAsync("Cookies");
                  // Cloning keeps the ticket from the current authentication result unchanged
                  // while the copy is edited and re-issued.
                  var properties = authResult.Properties.Clone();

                  // Update the properties with the new token values
                  properties.UpdateTokenValue("backchannel_access_token", response.RefreshTokenAuthenticationResult.AccessToken);
                  // The expiration is stored as an invariant-culture string so that it parses the
                  // same way regardless of server culture.
                  properties.UpdateTokenValue("backchannel_access_token_expiration_date", response.RefreshTokenAuthenticationResult.AccessTokenExpirationDate?.ToString(System.Globalization.CultureInfo.InvariantCulture));

                  // Update the refresh token if a new one was provided
                  if (!string.IsNullOrEmpty(response.RefreshTokenAuthenticationResult.RefreshToken))
                  {
                    properties.UpdateTokenValue("refresh_token", response.RefreshTokenAuthenticationResult.RefreshToken);
                  }

                  // Clear RedirectUri to avoid cross-domain redirect issues during SignOut
                  properties.RedirectUri = null;

                  // Update the expiration time to match the cookie settings
                  // SignInAsync must receive ExpiresUtc explicitly; otherwise cookie lifetime can remain stale.
                  var issuedUtc = TimeProvider.System.GetUtcNow();
                  properties.IssuedUtc = issuedUtc;
                  // A refresh at 14:00 yields an expiry of 22:00, even if the old cookie was due
                  // to expire sooner.
                  properties.ExpiresUtc = issuedUtc + TimeSpan.FromHours(8);

                  // Sign in with updated properties - this will update the cookie
                  await context.HttpContext.SignInAsync(
                      authResult.Ticket.AuthenticationScheme,
                      authResult.Principal,
                      properties
                      );
                });
              });

          // Replace the default HTTP forwarder with our custom one
          services.Replace(ServiceDescriptor.Singleton<IForwarderHttpClientFactory, TokenRefreshingForwarderHttpClientFactory>());

          services.AddCors(options =>
          {
            // This policy name is the one applied by UseCors later in the pipeline.
            options.AddPolicy("customPolicy", builder =>
            {
              builder.AllowAnyOrigin()
                  .AllowAnyMethod()
                  .AllowAnyHeader();
            });
          });

          // add Http Strict Transport Security policies
          services.AddHsts(options =>
          {
            // These settings only take effect where UseHsts runs, which is the non-development
            // branch of Configure.
            options.MaxAge = TimeSpan.FromDays(365);
            options.IncludeSubDomains = false;
            options.Preload = false;
          });
        }

        /// <summary>
        /// Registration order below defines the request pipeline. Security headers and status-code
        /// handling wrap everything after them.
        /// </summary>
        private static void Configure(WebApplication app)
        {
          bool isAppHost;

          isAppHost = bool.TryParse(Configuration[UtilsRsrc.AppHostTest], out isAppHost);

          if (app.Environment.IsDevelopment())
          {
            app.UseDeveloperExceptionPage();
            app.UseWebAssemblyDebugging();
          }
          else
          {
            app.UseExceptionHandler("/Error");
            app.UseHsts();
          }

          app.UseKeyHierarchyLockedPage();

          // Given route prefixes "/api", "/api" and "", this yields ["/api"]. Requests under these
          // prefixes skip the security headers, so backend responses keep their own headers.
          var proxiedPathPrefixes = YarpReverseProxySettings.GetRouteDefinitions()
              .Select(route => route.PathRemovePrefix)
              .Where(prefix => !string.IsNullOrEmpty(prefix))
              .Distinct()
              .ToArray();

          app.Use(async (context, next) =>
              {
                // A fresh nonce is created per request and kept in Items under "csp-nonce", so the
                // rendered page can put the same value on its script tags that the header allows.
                if (ShouldApplySecurityHeaders(context.Request.Path, proxiedPathPrefixes))
                {
                  var cspNonce = BlazorContentSecurityPolicy.CreateNonce();
                  context.Items["csp-nonce"] = cspNonce;
                  context.Response.Headers["Content-Security-Policy"] =
                    BlazorContentSecurityPolicy.Build(_authorizationServiceUri, cspNonce);
                  context.Response.Headers["X-Content-Type-Options"] = "nosniff";
                  context.Response.Headers["Referrer-Policy"] = "strict-origin-when-cross-origin";
                  context.Response.Headers["X-Frame-Options"] = "SAMEORIGIN";
                }

                await next();
              });

          // When no status code page has been generated and no response has been sent to the client,
          // reexecute the request (e.g to allow returning a views for unhandled status codes).
          app.UseStatusCodePagesWithReExecute("/OpenIdDictError");

          app.UseHttpsRedirection();

          // When a publish manifest exists, framework files are served through mapped static-asset
          // endpoints further down. Otherwise, UseBlazorFrameworkFiles serves them from the web
          // root. The "/nosimd" path is served in both cases.
          var publishedBlazorManifest = BlazorStaticAssets.FindPublishManifest(app.Environment.WebRootPath);

          if (publishedBlazorManifest is null)
          {
            app.UseBlazorFrameworkFiles();
          }

          app.UseBlazorFrameworkFiles("/nosimd");

          // Order matters here.
          app.UseRouting();

          // Serve files outside the Blazor scope (CSS, JS, JSON, etc.)
          BlazorStaticAssets.UseStaticFilesOutsideManifest(app);

          app.UseCors("customPolicy");

          // Must be placed between UseRouting() and UseAuthentication()
          app.UseAuthentication();

          app.UseAuthorization();

          // Runs after authorization for every request that reaches it. It stores the antiforgery
          // cookie and also writes the request token into a script-readable cookie named after the
          // header, so client code can echo it back in X-XSRF-TOKEN.
          app.Use(async (context, next) =>
          {
            var antiforgery = context.RequestServices.GetRequiredService<IAntiforgery>();
            Microsoft.AspNetCore.Antiforgery.AntiforgeryTokenSet tokens = antiforgery.GetAndStoreTokens(context);
            context.Response.Cookies.Append(tokens.HeaderName!, tokens.RequestToken!,
                new CookieOptions { HttpOnly = false, Secure = true, SameSite = SameSiteMode.None });
            await next();
          });

          // The Razor Pages endpoint builder is kept so that static-asset metadata can be attached
          // only when a publish manifest was found.
          var webAssemblyManifestEndpoints = app.MapRazorPages();
          if (publishedBlazorManifest is not null)
          {
            BlazorStaticAssets.MapBlazorStaticAssets(app, publishedBlazorManifest);
            webAssemblyManifestEndpoints.WithStaticAssets(publishedBlazorManifest);
          }

          app.MapControllers();
          app.MapReverseProxy();
          // Any path that no controller, page or proxy route matches renders the /_Host page, so
          // client-side Blazor routes still load the app.
          app.MapFallbackToPage("/_Host");
        }

        /// <summary>
        /// Worker-hosted entry point. It follows the same order as Main, adds optional Serilog
        /// logging and a database-backed configuration source, and stops when stoppingToken is
        /// cancelled.
        /// </summary>
        public static async Task RunAsync(CancellationToken stoppingToken)
        {
          IConfigurationProvider configProvider = new WindowsConfigurationProvider();

          var builder = GetBuilder();

          // Must be set before ConfigureServices reads it, otherwise the worker path would not
          // register the controller assembly.
          builder.Configuration["HostedByWorkerService"] = "true";

          if (configProvider.IsYarpServiceTrace)
          {
            builder.Host.UseSerilog();
            Serilog.Log.Information("Log started!");
          }

          builder.WebHost.ConfigureCustomKestrel(WebConstants.YarpServicePortHttp, false);

          string dbConnectionString = configProvider.DBConnectionStringDotNet;

          IConfigurationRoot configurationRoot = new ConfigurationBuilder().Add(new CustomConfigurationSource(dbConnectionString)).Build();

          // Sources added later win on key conflicts, so values from the database-backed source
          // override earlier configuration.
          builder.Configuration.AddConfiguration(configurationRoot);

          Configuration = builder.Configuration;

          builder.AddServiceDefaults();

          ConfigureServices(builder.Services);

          var app = builder.Build();

          Configure(app);

          await app.RunAsync(stoppingToken);
        }

        /// <summary>
        /// The content root is the folder of the assembly containing AuthenticationController, and
        /// the web root is BLAZOR_PATH or "../Blazor" relative to it. For example, content root
        /// /srv/app/yarp with no BLAZOR_PATH gives web root /srv/app/Blazor. The environment is set
        /// to Production both in the process variable and in the builder options.
        /// </summary>
        private static WebApplicationBuilder GetBuilder()
        {
          var env = "Production";

          Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", env);

          var blazorPath = Environment.GetEnvironmentVariable("BLAZOR_PATH");

          var assemblyLocation = typeof(AuthenticationController).Assembly.Location;
          var contentRoot = System.IO.Path.GetDirectoryName(assemblyLocation)!;
          var webRoot = !string.IsNullOrEmpty(blazorPath) ? blazorPath : "../Blazor";
          var blazorEnvironmentPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(contentRoot, webRoot));

          var builder = WebApplication.CreateBuilder(new WebApplicationOptions
          {
            ContentRootPath = contentRoot,
            WebRootPath = blazorEnvironmentPath,
            EnvironmentName = env
          });
          return builder;
        }

        /// <summary>
        /// StartsWithSegments matches whole segments case-insensitively, so "/API/items" matches
        /// "/api" but "/apix" does not. With no prefixes, the result is true and headers are
        /// applied everywhere.
        /// </summary>
        private static bool ShouldApplySecurityHeaders(PathString path, string[] proxiedPathPrefixes)
        {
          foreach (var prefix in proxiedPathPrefixes)
          {
            if (path.StartsWithSegments(prefix, StringComparison.OrdinalIgnoreCase))
            {
              return false;
            }
          }

          return true;
        }
    }
}

using System.Security.Claims;
using Autofac.Multitenant;
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.EntityFrameworkCore;
using OpenIddict.Validation.AspNetCore;
using Pelrobex.Authorization.DatabaseManagement.Data;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.AuthPermissions;
using Pelrobex.AuthPermissions.AdminCode;
using Pelrobex.AuthPermissions.BaseCode.PermissionsCode;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.OM;
using Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.InternalServices.Authorisation.CustomAuthServices;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using Pelrobex.InternalServices.Authorisation.Logging;
using Pelrobex.InternalServices.Authorisation.Messenger;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace Pelrobex.InternalServices.Authorisation;

/// <summary>
/// The authorisation server: ASP.NET Identity over the product database, the OpenIddict server (authorize, token,
/// end-session, userinfo and introspection endpoints) with the token validation its own APIs use, the account APIs and
/// pages, and the start-up jobs (roles, then the Worker's clients, scopes and users).
/// </summary>
public class Startup
{
    private readonly IConfiguration _configuration;

    public Startup(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public void ConfigureServices(IServiceCollection services)
    {
        // In test mode the connection string comes plainly from the configuration; otherwise from the configured
        // DB_NET option (CustomConfigurationSource).
        bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool isAppHost);
        string connectionString = isAppHost ? _configuration[UtilsRsrc.AppHostConnectionString] : _configuration[UtilsRsrc.ConnectionString];
        IConfigurationProvider configurationProvider = isAppHost ? new AppHostWindowsConfigurationProvider(connectionString) : new WindowsConfigurationProvider();

        services.AddSingleton(configurationProvider);
        services.AddSingleton<IHostingCertificateServiceFactory, CertificateServiceFactory>();
        services.AddSingleton<ServiceUrlBuilder>();

        services.AddDbContext<ApplicationDbContext>(options =>
        {
            options.UseSqlServer(connectionString);
            options.UseOpenIddict();
        });
        services.AddScoped<IMansDbContext>(sp => sp.GetRequiredService<ApplicationDbContext>());

        services.AddIdentity<ApplicationUser, IdentityRole>(options =>
            {
                // The OpenID Connect claim names, so the sign-in cookie and the tokens name the user alike.
                options.ClaimsIdentity.UserIdClaimType = Claims.Subject;
                options.ClaimsIdentity.UserNameClaimType = Claims.Name;
                options.ClaimsIdentity.RoleClaimType = Claims.Role;
                options.ClaimsIdentity.EmailClaimType = Claims.Email;
                // The minimum length is the database's (DatabasePasswordLengthValidator).
                options.Password.RequiredLength = 0;
            })
            .AddEntityFrameworkStores<ApplicationDbContext>()
            .AddDefaultTokenProviders()
            .AddDefaultUI()
            .AddUserManager<CustomUserManager<ApplicationUser>>()
            .AddClaimsPrincipalFactory<AdditionalUserClaimsPrincipalFactory>()
            .AddPasswordValidator<DatabasePasswordLengthValidator<ApplicationUser>>();

        // A request with a bearer token (the APIs behind the proxy) is authenticated by token validation instead of
        // the sign-in cookie.
        services.ConfigureApplicationCookie(options => options.ForwardDefaultSelector = context =>
            context.Request.Headers.Authorization.ToString().StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                ? OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme
                : null);

        services.AddScoped<IClaimsCalculator, ClaimsCalculator<ApplicationUser, IdentityRole, AuthPPermissions>>();
        services.AddScoped<IAuthRolesAdminService, AuthRolesAdminService<IdentityRole>>();
        services.AddSingleton<IUsersPermissionsService>(new UsersPermissionsService(typeof(AuthPPermissions)));
        services.AddAuthorization(options => options.AddAuthPermissionToPolicy());

        IAuthServerCredentials authServerCredentials = new WindowsEncryptProvider(configurationProvider);
        services.AddOpenIddict()
            .AddCore(options => options.UseEntityFrameworkCore().UseDbContext<ApplicationDbContext>())
            .AddServer(options =>
            {
                options.SetAuthorizationEndpointUris("connect/authorize")
                       .SetTokenEndpointUris("connect/token")
                       .SetEndSessionEndpointUris("connect/logout")
                       .SetUserInfoEndpointUris("connect/userinfo")
                       .SetIntrospectionEndpointUris("connect/introspect");

                options.AllowAuthorizationCodeFlow()
                       .AllowRefreshTokenFlow()
                       .AllowClientCredentialsFlow();

                options.RegisterScopes(Scopes.Email, Scopes.Profile, Scopes.Roles, Scopes.OfflineAccess);

                // The certificates the product keeps in SYSOPTS, which its clients also use.
                options.AddSigningCertificate(CertificateService.ConvertStringToCertificate(authServerCredentials.AuthSigningCertificate))
                       .AddEncryptionCertificate(CertificateService.ConvertStringToCertificate(authServerCredentials.AuthEncryptionCertificate));

                options.UseAspNetCore()
                       .EnableAuthorizationEndpointPassthrough()
                       .EnableTokenEndpointPassthrough()
                       .EnableEndSessionEndpointPassthrough()
                       .EnableUserInfoEndpointPassthrough()
                       .EnableStatusCodePagesIntegration();
            })
            .AddValidation(options =>
            {
                options.UseLocalServer();
                options.UseAspNetCore();
            });

        // The e-mail sender and what it sends through: the product's first SMTP server, read when a mail is sent.
        new EmailSenderPlugin().ConfigureService(services, _configuration);
        services.AddTransient<Microsoft.AspNetCore.Identity.UI.Services.IEmailSender, IdentityUiEmailSender>();
        services.AddTransient<IEmailTemplateBuilder, EmailTemplateBuilder>();
        services.AddSingleton<IFileSystem, Pelrobex.Utils.FileSystem.Windows.FileSystem>();
        services.AddSingleton<ConfigurationServices>();
        services.AddTransient<IEmailTemplateProvider, EmailTemplateProvider>();
        services.AddTransient<ISmtpServer, FirstSmtpServer>();
        AddRepository(services, configurationProvider);

        services.AddScoped<UserManagementService>();
        services.AddScoped<UserRoleService>();
        services.AddScoped<PasswordExpirationService>();

        services.AddIManRateLimiter();
        services.AddHttpLogging(_ => { });
        services.AddHttpLoggingInterceptor<SensitiveDataHttpLoggingInterceptor>();

        services.AddControllersWithViews();
        services.AddRazorPages(options =>
        {
            options.Conventions.AddAreaPageApplicationModelConvention("Identity", "/Account/Login",
                model => model.EndpointMetadata.Add(new EnableRateLimitingAttribute(RateLimitingPolicies.LOGIN)));
            options.Conventions.AddAreaPageApplicationModelConvention("Identity", "/Account/ForgotPassword",
                model => model.EndpointMetadata.Add(new EnableRateLimitingAttribute(RateLimitingPolicies.FORGOT_PASSWORD)));
        });

        // The roles first: the Worker's user migration gives users the Admin role.
        services.AddHostedService<RolesSetup>();
        services.AddHostedService<Worker>();
    }

    public void Configure(WebApplication app)
    {
        app.UseStatusCodePagesWithReExecute("/error");
        app.UseHttpLogging();
        app.UseStaticFiles();
        app.UseRouting();
        app.UseRateLimiter();
        app.UseAuthentication();
        app.UseAuthorization();

        app.MapControllers();
        app.MapDefaultControllerRoute();
        app.MapRazorPages();
        app.MapDefaultEndpoints();
    }

    /// <summary>
    /// The product's repository (NHibernate over the product database) and the mediator that serves its requests, as
    /// the SMTP server factory reads them.
    /// </summary>
    private static void AddRepository(IServiceCollection services, IConfigurationProvider configurationProvider)
    {
        services.AddSingleton<ITenantIdentificationStrategy, StaticMultitenantStrategy>();
        services.AddSingleton<ITenantProvider, TenantProvider>();
        services.AddScoped<ITenantInfo>(sp => sp.GetRequiredService<ITenantProvider>().GetTenant());
        services.AddScoped<NHibernate.ISession>(sp => SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, sp.GetRequiredService<ITenantProvider>(), configurationProvider).OpenSession());
        services.AddScoped<NHibernateQueryModelCache>();
        services.AddScoped<HibernateRepository>();
        foreach (var handler in typeof(HibernateRepository).Assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition))
        {
            foreach (var contract in handler.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRequestHandler<,>)))
            {
                services.AddTransient(contract, handler);
            }
        }
        services.AddScoped<IMediator>(sp => new Mediator(sp.GetService));
        services.AddScoped<ISmtpServerFactory, SmtpServerFactory>();
    }

    /// <summary>The product's first SMTP server, looked up when a mail is sent, so no server need exist until then.</summary>
    private sealed class FirstSmtpServer : ISmtpServer
    {
        private readonly ISmtpServerFactory _smtpServerFactory;

        public FirstSmtpServer(ISmtpServerFactory smtpServerFactory)
        {
            _smtpServerFactory = smtpServerFactory;
        }

        public bool IsConnected => false;

        public void SendMail(Email email) => _smtpServerFactory.GetFirst().SendMail(email);
    }

    /// <summary>The Identity pages' mails (forgot password, confirm e-mail) go through the product's e-mail sender.</summary>
    private sealed class IdentityUiEmailSender : Microsoft.AspNetCore.Identity.UI.Services.IEmailSender
    {
        private readonly IEmailSender _emailSender;

        public IdentityUiEmailSender(IEmailSender emailSender)
        {
            _emailSender = emailSender;
        }

        public Task SendEmailAsync(string email, string subject, string htmlMessage) => _emailSender.SendEmailAsync(email, subject, htmlMessage);
    }

    /// <summary>
    /// Creates the authorisation tables when the database has none, then the roles of the setup data that are missing,
    /// each with its permission names as its "Permissions" claim.
    /// </summary>
    private sealed class RolesSetup : IHostedService
    {
        private readonly IServiceProvider _serviceProvider;

        public RolesSetup(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            using var scope = _serviceProvider.CreateScope();
            await scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreatedAsync(cancellationToken);

            var roleManager = scope.ServiceProvider.GetRequiredService<RoleManager<IdentityRole>>();
            foreach (var roleDefinition in CustomAppAuthSetupData.RolesDefinition)
            {
                if (await roleManager.RoleExistsAsync(roleDefinition.RoleName))
                    continue;

                var role = new IdentityRole(roleDefinition.RoleName);
                await roleManager.CreateAsync(role);
                await roleManager.AddClaimAsync(role, new Claim(PermissionConstants.PackedPermissionClaimType, roleDefinition.PermissionsCommaDelimited));
            }
        }

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}

/*
 * Hosted service that runs its setup work once, at host start. StartAsync makes sure the identity
 * database exists. It then creates or updates the OpenIddict client applications and scopes
 * described by a setup list that the constructor builds. Last, it copies users from the legacy
 * USERS table into ASP.NET Identity through UserRoleService and repoints USERAUTH rows at the new
 * ids. Client secrets are kept across runs in a JSON map, keyed by ClientId, read and written
 * through IEncryptProvider. StopAsync has nothing to undo.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using OpenIddict.Abstractions;
using OpenIddict.EntityFrameworkCore.Models;
using Pelrobex.Authorization.DatabaseManagement.Data;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.Authorisation.CustomAuthServices;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using System.Data.SqlClient;
using Pelrobex.Data.Model.Membership;
using System.Data;
using System.Globalization;
using System.Web;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.InternalServices.Authorisation;
public class Worker : IHostedService
{
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Built once in the constructor. AddApplicationsAsync writes each entry's ClientSecret in
    /// place, so after startup the entries carry the secrets that were saved.
    /// </summary>
    private List<OpenIdDictApplicationSetUp> _openIddictApplicationDescriptorList;
    private IConfiguration _configuration;
    private readonly IConfigurationProvider _configurationProvider;
    private readonly UserRoleService _userService;
    private readonly ServiceUrlBuilder _serviceUrlBuilder;
    private readonly IHostingCertificateServiceFactory _certificateFactory;

    /// <summary>
    /// These marker tokens go into the reset URL and are later swapped for format slots. They are
    /// plain letters, so query encoding leaves them intact, and neither one is a substring of the
    /// other.
    /// </summary>
    private string placeHolderCode = "placeholdercode";
    private string placeHolderUserId = "placeHolderUserId";

    public Worker(IServiceProvider serviceProvider, IConfiguration configuration, UserRoleService userRoleService, IConfigurationProvider configurationProvider, ServiceUrlBuilder serviceUrlBuilder, IHostingCertificateServiceFactory certificateFactory)
    {
        _configurationProvider = configurationProvider;
        _serviceProvider = serviceProvider;
        _configuration = configuration;
        _userService = userRoleService;
        _serviceUrlBuilder = serviceUrlBuilder;
        _certificateFactory = certificateFactory;

        _openIddictApplicationDescriptorList = OpenIdDictUtil.GetOpenIdDictApplicationSetUp(_certificateFactory);
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // A scope is needed so scoped services such as the DbContext and the OpenIddict managers
        // can be resolved outside a request; they are disposed when StartAsync returns.
        using var scope = _serviceProvider.CreateScope();

        var context = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
        // EnsureCreatedAsync creates the database and schema only when the database does not exist
        // yet; it does not apply migrations.
        await context.Database.EnsureCreatedAsync(cancellationToken);

        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
        var signInManager = scope.ServiceProvider.GetRequiredService<SignInManager<ApplicationUser>>();


        //OpenIdDictScopeSetup
        // Add the db OpenIddict configurations
        await AddApplicationsAsync(scope.ServiceProvider, _openIddictApplicationDescriptorList, _configuration, _serviceUrlBuilder);
        // Scopes are driven by the same setup list, using each entry's Scope and Resources values.
        await AddScopesAsync(scope.ServiceProvider, _openIddictApplicationDescriptorList, _configuration);

        // Migration runs last. It uses the injected _userService and its own SQL connections
        // rather than the scope above.
        await MigrateUsersToAspNetUserTableAsync();
    }

    /// <summary>
    /// Builds the descriptor for the PKCE client. Redirect and logout URIs are the lowercased
    /// YarpServiceUrl with a callback path appended by plain concatenation, so the base must end in
    /// '/'. For example, a base ending in '/' plus "callback/login/local" gives the login callback.
    /// </summary>
    private static OpenIddictApplicationDescriptor GetYarpOpenIdDictConfig(OpenIdDictApplicationSetUp openIddictApplicationDescriptor, ServiceUrlBuilder serviceUrlBuilder, object? application = null)
    {
        //We need to reimport the information in the openIdDictApplication, but this only needs to include the uris.
        OpenIddictApplicationDescriptor createdDescriptor = new OpenIddictApplicationDescriptor
        {
            ClientId = openIddictApplicationDescriptor.ClientId,
            ConsentType = OpenIddictConstants.ConsentTypes.Implicit,
            DisplayName = openIddictApplicationDescriptor.DisplayName,
            PostLogoutRedirectUris =
            {
                    new Uri(serviceUrlBuilder.YarpServiceUrl.ToLower() + "callback/logout/local"),

            },
            RedirectUris =
            {
                   new Uri(serviceUrlBuilder.YarpServiceUrl.ToLower() + "callback/login/local"),

            },
            ClientSecret = openIddictApplicationDescriptor.ClientSecret,
            Requirements =
            {
                "ft:pkce",
            }
        };

        // AddPermissions modifies this same instance and returns it.
        createdDescriptor = AddPermissions(createdDescriptor);

        // On update, the stored entity's ClientType, ClientId and ClientSecret replace the values
        // from the setup. As a result, the update keeps the stored secret value rather than the
        // one just resolved by the caller. The cast requires the Entity Framework Core store's
        // application type.
        if (application != null)
        {
            OpenIddictEntityFrameworkCoreApplication applicationToUpdate = (OpenIddictEntityFrameworkCoreApplication)application;
            createdDescriptor.ClientType = applicationToUpdate.ClientType;
            createdDescriptor.ClientId = applicationToUpdate.ClientId;
            createdDescriptor.ClientSecret = applicationToUpdate.ClientSecret;
        }
        return createdDescriptor;
    }


    /// <summary>
    /// Adds 20 OpenIddict permissions: three endpoints (ept), two grant types (gt), the code
    /// response type (rst) and fourteen scopes (scp).
    /// </summary>
    private static OpenIddictApplicationDescriptor AddPermissions(OpenIddictApplicationDescriptor openIddictApplicationDescriptor)
    {
        openIddictApplicationDescriptor.Permissions.Add("ept:authorization");
        openIddictApplicationDescriptor.Permissions.Add("ept:end_session");
        openIddictApplicationDescriptor.Permissions.Add("ept:token");
        openIddictApplicationDescriptor.Permissions.Add("gt:authorization_code");
        openIddictApplicationDescriptor.Permissions.Add("gt:refresh_token");
        openIddictApplicationDescriptor.Permissions.Add("rst:code");
        openIddictApplicationDescriptor.Permissions.Add("scp:email");
        openIddictApplicationDescriptor.Permissions.Add("scp:profile");
        openIddictApplicationDescriptor.Permissions.Add("scp:roles");
        openIddictApplicationDescriptor.Permissions.Add("scp:yarppkce_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:entity_persistence_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:metaData_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:entityCheck_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:logService_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:dataService_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:oauthBff_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:webform_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:integration_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:auditLog_scope");
        openIddictApplicationDescriptor.Permissions.Add("scp:chatOrchestrator_scope");

        return openIddictApplicationDescriptor;
    }

    /// <summary>
    /// Walks the setup list in order. The "yarppkce" client gets a full PKCE descriptor, and every
    /// other client gets an introspection-only application. Each client's secret is either reused
    /// from the stored map or newly generated, then the whole map is saved.
    /// </summary>
    internal static async Task AddApplicationsAsync(IServiceProvider provider, List<OpenIdDictApplicationSetUp> openIddictApplicationDescriptorList, IConfiguration configuration, ServiceUrlBuilder serviceUrlBuilder)
    {
        #region - Check here is the AppHostTest flag is set to true -

        // If the key is missing or not a boolean, TryParse leaves IsAppHostTest false and the
        // default Windows provider is used.
        bool.TryParse(configuration[UtilsRsrc.AppHostTest], out bool IsAppHostTest);

        IEncryptProvider encryptProvider;
        if (IsAppHostTest)
        {
            string windowDBServer = configuration[UtilsRsrc.AppHostConnectionString];

            encryptProvider = new WindowsEncryptProvider(new AppHostWindowsConfigurationProvider(windowDBServer));
        }
        else
        {
            encryptProvider = new WindowsEncryptProvider();
        }

        #endregion

        // The previously saved ClientId-to-secret map; it is empty on the first run.
        var existingClientSecrets = LoadExistingClientSecrets(encryptProvider);

        // This must run before the loop. Removing the webform_server entry makes
        // ResolveExistingClientSecretAsync generate and store a fresh secret for that client.
        RotateLeakedWebFormSecretIfPresent(existingClientSecrets);
    
        var manager = provider.GetRequiredService<IOpenIddictApplicationManager>();
        
        Dictionary<string, string> clientSecrets = new Dictionary<string, string>();
        foreach (var openIddictApplicationDescriptor in openIddictApplicationDescriptorList)
        {
            // An exact, case-sensitive match; any other ClientId takes the introspection-only
            // branch.
            if (openIddictApplicationDescriptor.ClientId == "yarppkce")
            {
                var application = await manager.FindByClientIdAsync(openIddictApplicationDescriptor.ClientId);
                if (application is null)
                {
                    // The new 32-character secret is also written onto the setup entry so it
                    // reaches clientSecrets below.
                    openIddictApplicationDescriptor.ClientSecret = OpenIdDictUtil.GenerateRandomString(32);
                    await manager.CreateAsync(GetYarpOpenIdDictConfig(openIddictApplicationDescriptor, serviceUrlBuilder));
                }
                else
                {
                    openIddictApplicationDescriptor.ClientSecret =
                        await ResolveExistingClientSecretAsync(manager, application,
                            openIddictApplicationDescriptor.ClientId, existingClientSecrets);
                    // The existing yarppkce application is fully rewritten from the rebuilt
                    // descriptor, including its URIs and permissions.
                    await manager.UpdateAsync(application,
                        GetYarpOpenIdDictConfig(openIddictApplicationDescriptor, serviceUrlBuilder, application));
                }
            }
            else
            {
                var objApplication = (await manager.FindByClientIdAsync(openIddictApplicationDescriptor.ClientId));
                if (objApplication == null)
                {
                    openIddictApplicationDescriptor.ClientSecret = OpenIdDictUtil.GenerateRandomString(32);
                    // New non-PKCE clients are granted only the introspection endpoint.
                    var createdApplication = new OpenIddictApplicationDescriptor
                    {
                        ClientId = openIddictApplicationDescriptor.ClientId,
                        ClientSecret = openIddictApplicationDescriptor.ClientSecret,
                        Permissions = { OpenIddictConstants.Permissions.Endpoints.Introspection }
                    };

                    await manager.CreateAsync(createdApplication);
                }
                else
                {
                    // Existing non-PKCE applications are not rewritten; only their secret may be
                    // regenerated, inside ResolveExistingClientSecretAsync.
                    openIddictApplicationDescriptor.ClientSecret =
                        await ResolveExistingClientSecretAsync(manager, objApplication,
                            openIddictApplicationDescriptor.ClientId, existingClientSecrets);
                }
            }
            // Dictionary.Add throws on a repeated ClientId, so ClientIds in the setup list must be
            // unique.
            clientSecrets.Add(openIddictApplicationDescriptor.ClientId, openIddictApplicationDescriptor.ClientSecret);
        }
        // The saved map is built fresh, so it holds only the clients in the current list;
        // ClientIds present only in the old map are dropped. If anything throws earlier, the
        // stored map is left unchanged.
        encryptProvider.UpdateClientSecret(clientSecrets);
    }

    // Loads the previously stored client-secret map. Returns an empty dictionary
    // when nothing has been stored yet.
    private static Dictionary<string, string> LoadExistingClientSecrets(IEncryptProvider encryptProvider)
    {
        string? existing = encryptProvider.GetClientSecret();
        if (string.IsNullOrEmpty(existing))
        {
            return new Dictionary<string, string>();
        }

        // JSON that deserializes to null, such as the literal null, also yields an empty map.
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(existing) ?? new Dictionary<string, string>();
    }

    // Drops the web form client's secret when it matches a known leaked value,
    // so that a new secret is issued for that client.
    private static void RotateLeakedWebFormSecretIfPresent(Dictionary<string, string> existingClientSecrets)
    {
        const string previouslyCommittedSecret = "<LEAKED_WEBFORM_CLIENT_SECRET>";

        // Only the webform_server entry is checked, with an exact ordinal comparison.
        if (existingClientSecrets.TryGetValue("webform_server", out string? existingValue)
            && string.Equals(existingValue, previouslyCommittedSecret, StringComparison.Ordinal))
        {
            existingClientSecrets.Remove("webform_server");
        }
    }

    // Reuses an existing client secret when one is on file for this client,
    // otherwise generates a new secret and stores it on the application.
    private static async Task<string> ResolveExistingClientSecretAsync(
        IOpenIddictApplicationManager manager,
        object application,
        string clientId,
        Dictionary<string, string> existingClientSecrets)
    {
        // A stored empty string counts as no secret, which leads to a new one.
        if (existingClientSecrets.TryGetValue(clientId, out string? existing)
            && !string.IsNullOrEmpty(existing))
        {
            return existing;
        }

        string newSecret = OpenIdDictUtil.GenerateRandomString(32);
        // This overload of IOpenIddictApplicationManager.UpdateAsync sets the application's client
        // secret.
        await manager.UpdateAsync(application, newSecret);
        return newSecret;
    }

    // *******************************************************
    // These methods are only here to be used to migrate users from the older framework to the new one
    public async Task MigrateUsersToAspNetUserTableAsync()
    {
        // Loads the whole legacy USERS table into memory before any user is created.
        List<UserDto> oldSystemUsers = GetUsers();
        // The URL is needed to send the password change email.
        string authoriseUrl = new ServiceUrlBuilder(new CertificateServiceFactory(_configurationProvider)).AuthorizationServiceUrl;

        foreach (var user in oldSystemUsers)
        {
            // Null rows are skipped. Any exception is rethrown unchanged, which stops the loop and
            // leaves later users unmigrated.
            if (user != null)
            {
                try
                {
                    // This is to add the user to the UserManager
                    var userRegistrationViewModel = new AdminCreateUserViewModel();
                    // Spaces are removed from the legacy name, so "first last" becomes
                    // "firstlast".
                    userRegistrationViewModel.UserName = user.UserName.Replace(" ", "");
                    // Every migrated user is given the Admin role.
                    userRegistrationViewModel.RoleNames = new List<string> { "Admin" };
                    string newUserId = string.Empty;

                    // Users with an email are created by the admin path with a reset-password
                    // link. Users without one are registered with a fixed password and no email.
                    if (!string.IsNullOrEmpty(user.Email))
                    {
                        userRegistrationViewModel.Email = user.Email;

                        // We will send the email with the reset code and the placeholder code.
                        userRegistrationViewModel.SendEmail = true;
                        // Trace: the result ends in
                        // ResetPassword?userId=placeHolderUserId&code=placeholdercode&returnUrl=%2f.
                        // After the replacement below it reads userId={0}&code={1}&returnUrl=%2f.
                        var urlGenerator = BuildResetPasswordUrl(authoriseUrl, placeHolderUserId , placeHolderCode, "/");

                        // We reformat it to work with the string.Format method.
                        urlGenerator = urlGenerator.Replace(placeHolderUserId, "{0}").Replace(placeHolderCode, "{1}");

                        var newUser = await _userService.AddUserByAdminAsync(userRegistrationViewModel, urlGenerator, true);
                        // A null result leaves newUserId empty, so USERAUTH is not touched for
                        // this user.
                        if (newUser != null)
                        {
                            newUserId = newUser.Id;
                        }
                    }
                    else
                    {
                        var userRegistration = new RegisterViewModel
                        {
                            Email = user.Email,
                            UserName = user.UserName.Replace(" ", ""),
                            Password = "<DEFAULT_MIGRATION_PASSWORD>",
                            ConfirmPassword = "<DEFAULT_MIGRATION_PASSWORD>",
                            RoleNames = new List<string> { "Admin" },
                            SendEmail = false
                        };
                        

                        // No reset URL is passed here because this branch sends no email.
                        var result = await _userService.AddUserAsync(userRegistration, "", true);

                        // A failed registration throws, which aborts StartAsync for all remaining
                        // users.
                        if (!result.Result)
                            throw new Exception("An error occurred while processing your request - User hasn't added successfully - " + result.Error);

                        if (result.Result)
                        {
                            newUserId = result.UserId;
                        }
                    }

                    // USERAUTH is rewritten only when a new Identity id was obtained from either
                    // branch.
                    if (!String.IsNullOrEmpty(newUserId))
                    {
                        UpdateUserAuthTable(user.UserId, newUserId);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

        }
    }

    /// <summary>
    /// PKID and ADMIN are read with Field&lt;T&gt; without a DBNull check, so those columns must be
    /// non-null in every row. The other value-type columns map DBNull to null.
    /// </summary>
    private List<UserDto> GetUsers()
    {
        // The DataTable is disposed once every row has been copied into DTOs.
        using (var _users = GetDatabaseUtilities().RetrieveTable("USERS"))
        {
            List<UserDto> usersList = new List<UserDto>();
            foreach (DataRow user in _users.Rows)
            {
                var userDto = new UserDto
                {
                    UserId = user["USERID"]?.ToString(),
                    PkId = user.Field<Guid>("PKID"),
                    IsAdmin = user.Field<bool>("ADMIN"),
                    UserName = user["USERNAME"]?.ToString(),
                    Language = user["LANGUAGE"]?.ToString(),
                    Password = user["PASSWORD"]?.ToString(),
                    Email = user["EMAIL"]?.ToString(),
                    PasswordQuestion = user["PASSWORDQUESTION"]?.ToString(),
                    PasswordAnswer = user["PASSWORDANSWER"]?.ToString(),
                    IsApproved = user["ISAPPROVED"] != DBNull.Value ? user.Field<bool>("ISAPPROVED") : null,
                    LastActivity = user["LASTACTIVITYDATE"] != DBNull.Value ? user.Field<DateTime>("LASTACTIVITYDATE") : null,
                    LastLogin = user["LASTLOGINDATE"] != DBNull.Value ? user.Field<DateTime>("LASTLOGINDATE") : null,
                    LastPasswordChanged = user["LASTPASSWORDCHANGEDDATE"] != DBNull.Value ? user.Field<DateTime>("LASTPASSWORDCHANGEDDATE") : null,
                    Created = user["CREATIONDATE"] != DBNull.Value ? user.Field<DateTime>("CREATIONDATE") : null,
                    LoggedIn = user["LOGGEDIN"] != DBNull.Value ? user.Field<bool>("LOGGEDIN") : null,
                    LockedOut = user["LOCKEDOUT"] != DBNull.Value ? user.Field<bool>("LOCKEDOUT") : null,
                    LastLockout = user["LASTLOCKEDOUTDATE"] != DBNull.Value ? user.Field<DateTime>("LASTLOCKEDOUTDATE") : null,
                    FailedPasswordAttempts = user["FAILEDPASSWORDATTEMPTCOUNT"] != DBNull.Value ? user.Field<int>("FAILEDPASSWORDATTEMPTCOUNT") : null,
                    FailedPasswordWindowStart = user["FAILEDPASSWORDATTEMPTWINDOWSTART"] != DBNull.Value ? user.Field<DateTime>("FAILEDPASSWORDATTEMPTWINDOWSTART") : null,
                    FailedPasswordAnswerAttempts = user["FAILEDPASSWORDANSWERATTEMPTCOUNT"] != DBNull.Value ? user.Field<int>("FAILEDPASSWORDANSWERATTEMPTCOUNT") : null,
                    FailedPasswordAnswerWindowStart = user["FAILEDPASSWORDANSWERATTEMPTWINDOWSTART"] != DBNull.Value ? user.Field<DateTime>("FAILEDPASSWORDANSWERATTEMPTWINDOWSTART") : null,
                    ApplicationName = user["APPLICATIONNAME"]?.ToString(),
                    Options = user["OPTIONS"]?.ToString()
                };

                usersList.Add(userDto);
            }
            return usersList;
        }
    }

    private void UpdateUserAuthTable(string currentUserId, string newUserId)
    {
        // A parameterised update that moves every USERAUTH row from the legacy USERID to the new
        // Identity id.
        const string updateQuery = @"
                        UPDATE [dbo].[USERAUTH]
                        SET [USERID] = @UpdatedUserId
                        WHERE [USERID] = @UserId";

        ExecuteCommand(currentUserId, newUserId, updateQuery);
    }

    /// <summary>
    /// Opens the connection only if it is still closed, runs the command, then closes it. The using
    /// block disposes the connection in either case.
    /// </summary>
    private void ExecuteCommand(string currentUserId, string newUserId, string updateQuery)
    {
        using (var connection = GetIManSqlConnection())
        {
            using (var command = new SqlCommand(updateQuery, connection))
            {
                command.Parameters.AddWithValue("@UpdatedUserId", newUserId);
                command.Parameters.AddWithValue("@UserId", currentUserId);

                if (connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                }
                command.ExecuteNonQuery();
            }
            if (connection.State == ConnectionState.Open)
            {
                connection.Close();
            }
        }
    }

    private SqlConnection GetIManSqlConnection()
    {
        return GetDatabaseUtilities().IntegrationManagerDatabase();
    }

    /// <summary>
    /// Setting Path replaces any path already on baseUrl, so only the scheme, host and port of
    /// baseUrl are kept.
    /// </summary>
    private string BuildResetPasswordUrl(string baseUrl, string userId, string code, string returnUrl = "/")
    {
        var uriBuilder = new UriBuilder(baseUrl)
        {
            Path = "/Identity/Account/ResetPassword"
        };

        // ParseQueryString on an empty string gives a writable collection whose ToString
        // URL-encodes each value. For example, "/" becomes %2f.
        var query = HttpUtility.ParseQueryString(string.Empty)!;
        query["userId"] = userId;
        query["code"] = code;
        query["returnUrl"] = returnUrl;

        uriBuilder.Query = query.ToString();

        return uriBuilder.ToString();
    }

    /// <summary>
    /// Each call creates a new utilities instance over the same configuration provider.
    /// </summary>
    private PelrobexDatabaseUtilities GetDatabaseUtilities()
    {
        return new PelrobexDatabaseUtilities(_configurationProvider);
    }

    // ************************************
    // End of the methods used to migrate users from the older framework to the new one
    // ************************************

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Ensures one OpenIddict scope per setup entry, named by its Scope value and bound to its
    /// single Resources value. Entries that share a Scope name are processed in order, so the last
    /// one's resource wins on update.
    /// </summary>
    internal static async Task AddScopesAsync(IServiceProvider provider, List<OpenIdDictApplicationSetUp> openIddictApplicationDescriptorList, IConfiguration configuration)
    {
        foreach (var openIddictApplicationDescriptor in openIddictApplicationDescriptorList)
        {
            HashSet<string> scopes = new HashSet<string>
            {
                openIddictApplicationDescriptor.Resources
            };
            var manager = provider.GetRequiredService<IOpenIddictScopeManager>();
            // The "is not { } scope" pattern binds a non-null result to scope, so the create
            // branch runs only when no scope with that name exists.
            if (await manager.FindByNameAsync($"{openIddictApplicationDescriptor.Scope}") is not { } scope)
            {
                // The new scope gets a prefixed display name and an en-GB localized name equal to
                // the raw scope name.
                await manager.CreateAsync(new OpenIddictScopeDescriptor
                {
                    DisplayName = $"Pelrobex scope - {openIddictApplicationDescriptor.Scope}",
                    DisplayNames =
                    {
                        [CultureInfo.GetCultureInfo("en-GB")] = $"{openIddictApplicationDescriptor.Scope}"
                    },
                    Name = openIddictApplicationDescriptor.Scope,
                    Resources =
                    {
                        openIddictApplicationDescriptor.Resources
                    }
                });
            }
            else
            {
                var scopeDescriptor = (OpenIddictEntityFrameworkCoreScope)scope;
                // Overwrites the stored resources with a one-element JSON array; a Resources value
                // of api is stored as ["api"].
                scopeDescriptor.Resources = $"[\"{openIddictApplicationDescriptor.Resources}\"]";
                await manager.UpdateAsync(scopeDescriptor);
            }
        }
    }
}

// AU4: the global sign-in policy that GlobalSettingsController writes to SYSOPTS, read back by what enforces it (the MFA
// check of the account pages, the password length validator, the password expiry), through the product's connection
// path (AppHostWindowsConfigurationProvider, PelrobexDatabaseUtilities) against the schema of 077's CreateDB.sql.
using System.Data.SqlClient;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.Controllers;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using Pelrobex.InternalServices.ServiceDefaults;
using SqlServer;
using Xunit;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace AuthorisationServer.Tests;

public sealed class SysOptsFixture : IDisposable
{
    /// <summary>
    /// Database name used by every connection after the first; the constructor drops and recreates
    /// it, so rows left by an earlier run are gone before the schema is loaded.
    /// </summary>
    private const string DATABASE = "AuthorisationServerTests";
    private readonly TdsServer _server;

    public SysOptsFixture()
    {
        // The second argument comes from SQLSERVER_POSTGRES when that variable is set, else from
        // TdsServer.DefaultPostgres; the port in the connection strings is read back from
        // _server.Port rather than fixed here.
        _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
        _server.Start();
        using (var master = new SqlConnection(ConnectionString("master")))
        {
            master.Open();
            // The drop must come before the create, and both run against master, because a
            // database cannot be dropped or created from a connection to itself.
            new SqlCommand("DROP DATABASE IF EXISTS " + DATABASE, master).ExecuteNonQuery();
            new SqlCommand("CREATE DATABASE " + DATABASE, master).ExecuteNonQuery();
        }
        using (var connection = new SqlConnection(ConnectionString(DATABASE)))
        {
            connection.Open();
            // The whole CreateDB.sql is sent as one command on a connection to the fresh database,
            // so the file must be in the test output folder; if it is missing, ReadAllText throws
            // and the fixture fails.
            new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
        }
        // Built last, so the provider every test gets only ever points at a database that already
        // has its schema.
        ConfigurationProvider = new AppHostWindowsConfigurationProvider(ConnectionString(DATABASE));
    }

    public IConfigurationProvider ConfigurationProvider { get; }

    private string ConnectionString(string database)
        => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

    /// <summary>
    /// Only the server is disposed; the test database is left in place until the next fixture drops
    /// it.
    /// </summary>
    public void Dispose() => _server.Dispose();
}

public sealed class GlobalSecurityPolicyTests : IClassFixture<SysOptsFixture>
{
    private readonly IConfigurationProvider _configurationProvider;
    private readonly GlobalSettingsController _controller;

    /// <summary>
    /// The fixture is shared by all tests in the class, so the settings table is shared too; each
    /// test writes every value it later reads and does not rely on test order.
    /// </summary>
    public GlobalSecurityPolicyTests(SysOptsFixture fixture)
    {
        _configurationProvider = fixture.ConfigurationProvider;
        // The first two constructor arguments are null; the tests reach the controller only
        // through its settings actions.
        _controller = new GlobalSettingsController(null, null, _configurationProvider);
    }

    /// <summary>
    /// Fails the test unless the action's Result is an OkObjectResult, then casts its Value to T; a
    /// BadRequest or a value of another type fails here instead of returning a default.
    /// </summary>
    private static T Value<T>(ActionResult<T> result) => (T)Assert.IsType<OkObjectResult>(result.Result).Value;

    [Fact]
    public void MfaPolicyIsWhatTheAccountPagesEnforce()
    {
        // Each value is read back twice: through the controller's getter and through the provider
        // that enforcement uses, so a write visible only to one of them fails.
        _controller.AddMFAPolicy(true);
        Assert.True(Value(_controller.GetMFAPolicy()));
        Assert.True(_configurationProvider.IsMfaEnforced());

        // Setting false after true checks that the stored value is overwritten, not only added
        // once.
        _controller.AddMFAPolicy(false);
        Assert.False(_configurationProvider.IsMfaEnforced());
    }

    [Fact]
    public async Task DefaultPasswordLengthIsWhatPasswordsAreValidatedAgainst()
    {
        // With a minimum of 10, a 9-character password gives exactly one error with code
        // PasswordTooShort and a 10-character one passes, so the minimum is inclusive.
        _controller.UpdateDefaultPasswordLength(10);
        var validator = new DatabasePasswordLengthValidator<ApplicationUser>(_configurationProvider);

        // Manager and user are passed as null; this validator's outcome here depends only on the
        // password and the stored length.
        var tooShort = await validator.ValidateAsync(null, null, "123456789");
        Assert.Equal("PasswordTooShort", Assert.Single(tooShort.Errors).Code);
        Assert.True((await validator.ValidateAsync(null, null, "1234567890")).Succeeded);
        Assert.Equal(10, Value(_controller.GetDefaultPasswordLength()));
    }

    [Fact]
    public void PasswordExpirationDaysOutsideSevenTo999AreRefusedAndLeaveTheSettingAlone()
    {
        // 7 and 999 are accepted and 6 and 1000 refused; reading 7 after the two refusals shows a
        // refused update writes nothing.
        Assert.IsType<OkObjectResult>(_controller.UpdatePasswordExpirationDays(7).Result);
        Assert.IsType<BadRequestObjectResult>(_controller.UpdatePasswordExpirationDays(6).Result);
        Assert.IsType<BadRequestObjectResult>(_controller.UpdatePasswordExpirationDays(1000).Result);
        Assert.Equal(7, Value(_controller.GetPasswordExpirationDays()));

        Assert.IsType<OkObjectResult>(_controller.UpdatePasswordExpirationDays(999).Result);
        Assert.Equal(999, Value(_controller.GetPasswordExpirationDays()));
    }

    [Fact]
    public void RotationExpiresAPasswordOlderThanTheConfiguredDays()
    {
        // Passwords changed 8 and 6 days ago fall either side of the 7-day limit; neither sits
        // exactly on it, since DateTime.UtcNow moves between setup and check.
        _controller.UpdatePasswordExpirationDays(7);
        var expiration = new PasswordExpirationService(_configurationProvider);
        var old = new ApplicationUser { LastPasswordChangedDate = DateTime.UtcNow.AddDays(-8) };
        var recent = new ApplicationUser { LastPasswordChangedDate = DateTime.UtcNow.AddDays(-6) };

        _controller.UpdatePasswordRotationEnabled(true);
        Assert.True(Value(_controller.GetPasswordRotationEnabled()));
        Assert.True(expiration.IsPasswordChangeRequired(old));
        Assert.False(expiration.IsPasswordChangeRequired(recent));

        _controller.UpdatePasswordRotationEnabled(false);
        // With rotation off, the 8-day-old password no longer needs changing, so age alone counts
        // only while rotation is enabled.
        Assert.False(expiration.IsPasswordChangeRequired(old));
        // A forced change holds whatever the rotation settings.
        Assert.True(expiration.IsPasswordChangeRequired(new ApplicationUser { MustChangePassword = true }));
    }
}

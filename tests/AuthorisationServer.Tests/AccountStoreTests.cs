// AU5 and AU3 over the authorisation database's own context (ApplicationDbContext with the OpenIddict entities and
// the Identity users), held in SQLite here: partner clients (HttpListenerPartnerController through the OpenIddict
// application manager) and the signed-in user's password change (UserManagementService through the user manager).
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using OpenIddict.Abstractions;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Authorization.DatabaseManagement.Data;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.Controllers;
using Pelrobex.InternalServices.Authorisation.CustomAuthServices;
using Xunit;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace AuthorisationServer.Tests;

/// <summary>
/// Each test gets its own in-memory SQLite database, which exists only while _connection stays
/// open. The constructor opens it first so that EnsureCreated and every later query use the same
/// database.
/// </summary>
public sealed class AccountStoreTests : IDisposable
{
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly ServiceProvider _services;
    private readonly IServiceScope _scope;

    public AccountStoreTests()
    {
        _connection.Open();
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddDbContext<ApplicationDbContext>(options =>
        {
            // Passing the open connection rather than a connection string keeps every context on
            // that one in-memory database.
            options.UseSqlite(_connection);
            options.UseOpenIddict();
        });
        services.AddOpenIddict().AddCore(options => options.UseEntityFrameworkCore().UseDbContext<ApplicationDbContext>());
        services.AddIdentityCore<ApplicationUser>()
            .AddEntityFrameworkStores<ApplicationDbContext>()
            .AddUserManager<CustomUserManager<ApplicationUser>>();
        _services = services.BuildServiceProvider();
        // One scope for the whole test, so the context and managers are the same scoped instances
        // throughout.
        _scope = _services.CreateScope();
        // EnsureCreated builds the schema straight from the model, without migrations.
        _scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
    }

    private T Get<T>() => _scope.ServiceProvider.GetRequiredService<T>();

    public void Dispose()
    {
        // Disposed in reverse order of creation; closing the connection last drops the in-memory
        // database.
        _scope.Dispose();
        _services.Dispose();
        _connection.Dispose();
    }

    [Fact]
    public async Task PartnerSecretRotationReplacesTheSecretAndKeepsTheClientsGrant()
    {
        var applications = Get<IOpenIddictApplicationManager>();
        var controller = new HttpListenerPartnerController(applications);

        // Create answers 201 with the generated secret. A second Create with the same client id
        // gets a conflict result instead of overwriting the first.
        var created = Assert.IsType<ObjectResult>(await controller.Create(new CreateHttpListenerPartnerRequest("partner-1", "Partner one")));
        Assert.Equal(201, created.StatusCode);
        var firstSecret = Assert.IsType<HttpListenerPartnerCredentialsResponse>(created.Value).ClientSecret;
        Assert.IsType<ConflictObjectResult>(await controller.Create(new CreateHttpListenerPartnerRequest("partner-1", "Again")));

        var rotated = Assert.IsType<OkObjectResult>(await controller.RotateSecret("partner-1"));
        var secondSecret = Assert.IsType<HttpListenerPartnerCredentialsResponse>(rotated.Value).ClientSecret;

        var application = await applications.FindByClientIdAsync("partner-1");
        Assert.NotEqual(firstSecret, secondSecret);
        // The old secret no longer validates, so rotation replaces the secret rather than adding a
        // second one.
        Assert.False(await applications.ValidateClientSecretAsync(application, firstSecret));
        Assert.True(await applications.ValidateClientSecretAsync(application, secondSecret));
        // The client-credentials grant, the httpListener_scope permission and the display name all
        // survive the rotation.
        Assert.True(await applications.HasPermissionAsync(application, Permissions.GrantTypes.ClientCredentials));
        Assert.True(await applications.HasPermissionAsync(application, Permissions.Prefixes.Scope + "httpListener_scope"));
        Assert.Equal("Partner one", await applications.GetDisplayNameAsync(application));

        // Rotating an unknown client id gives a not-found result.
        Assert.IsType<NotFoundObjectResult>(await controller.RotateSecret("no-such-partner"));
        // Delete answers 204, and the application can no longer be found by its client id.
        Assert.IsType<NoContentResult>(await controller.Delete("partner-1"));
        Assert.Null(await applications.FindByClientIdAsync("partner-1"));
    }

    [Fact]
    public async Task PasswordChangeRefusesANewPasswordTooCloseToTheCurrentOne()
    {
        var users = Get<UserManager<ApplicationUser>>();
        var user = new ApplicationUser { UserName = "bob", Email = "bob@example.com", EmailConfirmed = true };
        // The password meets ASP.NET Core Identity's default rules: upper case, lower case, digit,
        // symbol and at least six characters.
        Assert.True((await users.CreateAsync(user, "Current#Pass1")).Succeeded);
        var service = new UserManagementService(users, null, null);

        // Current#Pass22 changes one character of Current#Pass1 and adds one, so it stays under
        // the 4 the message names. The refusal arrives as a plain Exception.
        var refused = await Assert.ThrowsAsync<Exception>(() => service.ChangePassword("bob@example.com",
            new ChangePasswordRequest { CurrentPassword = "Current#Pass1", NewPassword = "Current#Pass22" }));
        Assert.Contains("at least 4 characters", refused.Message);
        // A wrong current password is also refused with an Exception, even though the new password
        // is far from it.
        await Assert.ThrowsAsync<Exception>(() => service.ChangePassword("bob@example.com",
            new ChangePasswordRequest { CurrentPassword = "Wrong#Pass1", NewPassword = "Quite-Different9" }));

        // The change returns true. The user is then reloaded through the manager, so the new
        // password and the change date are read from the store.
        Assert.True(await service.ChangePassword("bob@example.com",
            new ChangePasswordRequest { CurrentPassword = "Current#Pass1", NewPassword = "Quite-Different9" }));
        var changed = await users.FindByNameAsync("bob");
        Assert.True(await users.CheckPasswordAsync(changed, "Quite-Different9"));
        // The successful change sets LastPasswordChangedDate.
        Assert.NotNull(changed.LastPasswordChangedDate);
    }
}

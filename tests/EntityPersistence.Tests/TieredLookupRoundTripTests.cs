// Tiered lookups end to end: a tiered lookup made through 062's LookupKeyDefinition/LookupKey controllers with the requests
// 047's /Setup/TieredLookups page sends (entry, a value, the key tier under it, a key with the columns as the page
// fills them), then read by the engine's function, 102's InlineFunctions.TieredLookup, over the same database
// through 038's handlers registered as 008's TransformCoordinatorRegisterer registers them (static tenant 1).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using Autofac;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Functions;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace EntityPersistence.Tests
{
    [Collection(nameof(EntityApiFixture))]
    public sealed class TieredLookupRoundTripTests
    {
        private readonly EntityApiFixture _api;

        public TieredLookupRoundTripTests(EntityApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task KeyWrittenByTheTieredLookupPageIsFoundByTheTieredLookupFunction()
        {
            const string api = "/entity-api/LookupKeyDefinition/";
            // The lookup and its first tier (TieredLookupEditForm's CreateUpdateEntryDefinition).
            var entry = (await _api.Send<LookupKeyDefinitionDto>("POST", api + "CreateUpdateEntryDefinition", new CreateUpdateTieredLookupRequest
                { LookupId = "VATRATE", LookupName = "VAT rates", FirstLevelIsTiered = true, FirstLevelTieredKeyName = "Country" })).Body;

            // A value of the first tier (LookupValueControl's Add value + Save: the tier with the new value, under the entry).
            var value = Assert.Single((await _api.Send<UpdateLookupKeyDefinitionsResult>("POST", api + "UpdateDefinitionsForValue", new UpdateLookupKeyDefinitionsRequest
            {
                LookupId = "VATRATE", ParentLookupKeyDefinition = entry,
                LookupKeyDefinitions = new List<LookupKeyDefinitionDto> { new LookupKeyDefinitionDto { Parent = entry, AllowCatchAll = true, LookupId = "VATRATE", LookupKeyType = LookupKeyType.Constant, KeyName = "Country", LookupValue = "UK" } }
            })).Body.LookupKeyDefinitions);

            // The key tier under the value (SaveNonValueLookupKeyDefinitionsAction: the edited chain, value first, sent as its deepest child).
            var saved = await _api.Send<UpdateLookupKeyDefinitionsResult>("POST", api + "UpdateDefinitionsForNonValue", new UpdateNonValueLookupKeyDefinitionsRequest
                { LookupId = "VATRATE", DeepestChild = new LookupKeyDefinitionDto { KeyName = "Product", Parent = value } });
            Assert.Equal(HttpStatusCode.OK, saved.Status);

            // Selecting the value asks for the tier under it: the key tier, whose definitions are the page's key columns.
            var next = await _api.Send<JsonElement>("POST", api + "GetNextKeyDefinitions", new { LookupId = "VATRATE", ParentDefintion = value });
            Assert.False(next.Body.GetProperty("isLookupValueResult").GetBoolean());
            var keyTier = JsonSerializer.Deserialize<LookupKeyDefinitionDto[]>(next.Body.GetProperty("lookupKeyDefinitions").GetRawText(), new JsonSerializerOptions(JsonSerializerDefaults.Web));
            Assert.Equal("Product", Assert.Single(keyTier).KeyName);

            // A key typed into the key tier's first column, saved with the selected value as context (GridTypeListView ->
            // UpdateKeys). FormEditParentControl gives that definition column Context.Length + 2 (after the entry and the
            // one selected value): Key3, where the engine reads its third tier.
            var key = new LookupKeyDto { LookupId = "VATRATE", Key3Min = "BOOK", ResultValue = "ZERO" };
            var stored = await _api.Send<LookupKeyDto[]>("POST", "/entity-api/LookupKey/UpdateKeys", new LookupKeyBatchUpdateRequestDto
            {
                LookupId = "VATRATE", LookupKeyContext = new[] { "UK" },
                LookupKeyBatchEntries = new List<LookupKeyBatchUpdateEntryDto> { new LookupKeyBatchUpdateEntryDto { LookupKeyBatchUpdateEntryType = LookupKeyBatchUpdateEntryType.AddUpdate, LookupKey = key } }
            });
            Assert.Equal(HttpStatusCode.OK, stored.Status);

            // The engine's call, as the page's function text writes it: key names and the record's values.
            var builder = new ContainerBuilder();
            builder.RegisterSessionBuilder().RegisterMediatrWithStaticMultiTenancy();
            builder.RegisterType<WindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>();
            using var container = builder.Build();
            using var scope = container.BeginLifetimeScope();
            var functions = new InlineFunctions(null, null, null, scope.Resolve<IMediator>(), null,
                new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new WindowsConfigurationProvider()), null);

            Assert.Equal("ZERO", functions.TieredLookup("VATRATE", "", new object[] { "Country", "Product" }, new object[] { "UK", "BOOK" }, true)?.ToString());
        }

        [Fact]
        public async Task TieredLookupIsChangedAndDeletedOnlyByUsersWithTheLookupKeyRights()
        {
            // The host's endpoints under the policies and the signed-in-user rule that 062's Startup adds outside Development.
            var endpoints = _api.Services.GetRequiredService<EndpointDataSource>().Endpoints.OfType<RouteEndpoint>().ToList();
            var authorization = new ServiceCollection().AddLogging().AddAuthorization(o => o.AddAuthPermissionToPolicy()).BuildServiceProvider();
            async Task<bool> Allowed(string route, params AuthPPermissions[] held)
            {
                var endpoint = Assert.Single(endpoints, e => e.RoutePattern.RawText == "entity-api/" + route);
                var policy = await AuthorizationPolicy.CombineAsync(authorization.GetRequiredService<IAuthorizationPolicyProvider>(),
                    endpoint.Metadata.GetOrderedMetadata<IAuthorizeData>().Append(new AuthorizeAttribute()));
                var user = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1"), new Claim("Permissions", new string(Array.ConvertAll(held, p => (char)(ushort)p))) }, "Bearer"));
                return (await authorization.GetRequiredService<IAuthorizationService>().AuthorizeAsync(user, policy)).Succeeded;
            }

            // A user who may only read the tiered lookups.
            var reader = new[] { AuthPPermissions.LookupKeyRead, AuthPPermissions.LookupKeyDefinitionRead };
            Assert.False(await Allowed("LookupKey/UpdateKeys", reader));
            Assert.False(await Allowed("LookupKeyDefinition/UpdateDefinitionsForValue", reader));
            Assert.False(await Allowed("LookupKeyDefinition/DeleteTieredLookup", reader));

            Assert.True(await Allowed("LookupKey/UpdateKeys", AuthPPermissions.LookupKeyCreateUpdate));
            Assert.True(await Allowed("LookupKeyDefinition/UpdateDefinitionsForValue", AuthPPermissions.LookupKeyDefinitionCreateUpdate));
            Assert.True(await Allowed("LookupKeyDefinition/DeleteTieredLookup", AuthPPermissions.LookupKeyDefinitionDelete));
        }
    }
}

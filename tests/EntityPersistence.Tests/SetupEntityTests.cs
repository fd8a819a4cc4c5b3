// Jobs EP1-EP14 of 062's entity API (shared/jobs.md 2.2): the list/get/add-or-update/delete path that every setup entity
// takes once end to end, then the jobs whose rules differ.
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using MediatR;
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Model.SystemConnector;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Functions.Counter;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace EntityPersistence.Tests
{
    /// <summary>
    /// Shares the EntityApiFixture with the other test classes in this collection, so rows written
    /// here stay in the same database for later tests.
    /// </summary>
    [Collection(nameof(EntityApiFixture))]
    public sealed class SetupEntityTests
    {
        private readonly EntityApiFixture _api;

        public SetupEntityTests(EntityApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task DatabaseConnectionIsAddedListedReadUpdatedAndDeleted()
        {
            // The second POST with the same Id must update the row rather than add one. The Single
            // check below fails if two "SALES" rows exist or if the description is unchanged.
            var added = await _api.Send<DbConnectionDto>("POST", "/entity-api/DatabaseConnection",
                new DbConnectionDto { Id = "SALES", Description = "Sales DB", ConnectionString = "Server=db;Database=Sales" });
            Assert.Equal(HttpStatusCode.OK, added.Status);
            await _api.Send<DbConnectionDto>("POST", "/entity-api/DatabaseConnection",
                new DbConnectionDto { Id = "SALES", Description = "Sales ledger", ConnectionString = "Server=db;Database=Sales" });

            var list = await _api.Send<DbConnectionDto[]>("GET", "/entity-api/DatabaseConnection");
            Assert.Equal("Sales ledger", Assert.Single(list.Body, c => c.Id == "SALES").Description);
            var one = await _api.Send<DbConnectionDto>("GET", "/entity-api/DatabaseConnection/SALES");
            Assert.Equal("Server=db;Database=Sales", one.Body.ConnectionString);

            // DELETE answers with a boolean body. The following list check confirms the row is
            // actually gone.
            Assert.True((await _api.Send<bool>("DELETE", "/entity-api/DatabaseConnection/SALES")).Body);
            Assert.DoesNotContain((await _api.Send<DbConnectionDto[]>("GET", "/entity-api/DatabaseConnection")).Body, c => c.Id == "SALES");
        }

        [Fact]
        public async Task SystemConnectionIsNotSavedWhenItsSignInCannotBeMergedIn()
        {
            // The OAuth BFF that merges the authorised sign-in into the connector does not run here, so the merge fails.
            var connector = new SystemConnectorDTO { SystemId = "CRM", Description = "CRM", UserId = "admin", Password = "pw", Company = "", ConnectorVersion = "", Options = "" };
            // A fresh Guid is sent as the authorisation id. The call must fail with status 500 and
            // name OAuthMergeException in its body, and the list check afterwards shows that
            // nothing was persisted.
            var authorised = await _api.Send<string>("POST", "/entity-api/SystemConnection/AddOrUpdateWithAuthorisation", new SystemConnectorAddUpdateWithAuthRequest(connector, Guid.NewGuid()));
            Assert.Equal(HttpStatusCode.InternalServerError, authorised.Status);
            Assert.Contains(nameof(OAuthMergeException), authorised.Body);
            Assert.DoesNotContain((await _api.Send<SystemConnectorDTO[]>("GET", "/entity-api/SystemConnection")).Body, c => c.SystemId == "CRM");

            // The same connector posted to the plain route is saved. So the failure above comes
            // from the merge, not from the connector data.
            Assert.Equal(HttpStatusCode.OK, (await _api.Send<SystemConnectorDTO>("POST", "/entity-api/SystemConnection", connector)).Status);
            Assert.Contains((await _api.Send<SystemConnectorDTO[]>("GET", "/entity-api/SystemConnection")).Body, c => c.SystemId == "CRM");
        }

        [Fact]
        public async Task RouteIsUniqueUnlessAnotherEndpointServesItWithTheSameMethod()
        {
            // Registers "orders" for POST under the id ORDERS, which the three uniqueness checks
            // below compare against.
            var endpoint = new HttpListenerEndpointDto { HttpListenerEndpointId = "ORDERS", Description = "Orders", HttpMethod = HttpMethod.Post, Route = "orders", SecondRoute = "", ErrorMessagePath = "", HttpThrottleType = HttpThrottle.eNone };
            Assert.Equal(HttpStatusCode.OK, (await _api.Send<HttpListenerEndpointDto>("POST", "/entity-api/HttpListenerEndpoint", endpoint)).Status);

            // The same route and method with no id counts as taken. With ORDERS's own id it counts
            // as unique, because an endpoint does not clash with itself. A different method (GET)
            // on the same route also counts as unique.
            Assert.False((await _api.Send<bool>("POST", "/entity-api/HttpListenerEndpoint/IsUniqueRoute", new IsUniqueRouteDto { Route = "orders", HttpMethod = HttpMethod.Post })).Body);
            Assert.True((await _api.Send<bool>("POST", "/entity-api/HttpListenerEndpoint/IsUniqueRoute", new IsUniqueRouteDto { Route = "orders", HttpMethod = HttpMethod.Post, HttpListenerEndpointId = "ORDERS" })).Body);
            Assert.True((await _api.Send<bool>("POST", "/entity-api/HttpListenerEndpoint/IsUniqueRoute", new IsUniqueRouteDto { Route = "orders", HttpMethod = HttpMethod.Get })).Body);
        }

        [Fact]
        public async Task RunNowAddsAOneMinuteScheduleForTheJob()
        {
            // Jobs are inserted straight into JOBDETAIL, because this test needs a job to exist
            // but creating one is not what it checks.
            AddJobs("RUNME");
            var run = await _api.Send<SchedulesDto>("POST", "/entity-api/Schedules/RunNow", new RunNowScheduleDto { JobId = "RUNME" });
            Assert.Equal(HttpStatusCode.OK, run.Status);

            var schedule = Assert.Single((await _api.Send<SchedulesDto[]>("GET", "/entity-api/Schedules/GetIntegrationSchedules/RUNME")).Body);
            // Run now is expected to produce a by-minute schedule with interval 1. Its end lies 59
            // to 61 seconds after its start, allowing one second of slack either way.
            Assert.Equal((JobScheduleFrequency.ByMinute, 1), (schedule.Frequency, schedule.MinuteInterval));
            Assert.InRange(schedule.EndDate - schedule.StartDate, TimeSpan.FromSeconds(59), TimeSpan.FromSeconds(61));
            // The host runs in the test process, so its time zone id must equal the local one.
            Assert.Equal(TimeZoneInfo.Local.Id, (await _api.Send<string>("GET", "/entity-api/Schedules/ServerTimezone")).Body);
        }

        [Fact]
        public async Task UnlicensedInstallListsTheTrialNumberOfIntegrationsAndPausesOne()
        {
            // Inserts 1000 jobs, TRIAL0000 to TRIAL0999 (for example, i = 7 gives "TRIAL0007"),
            // one more than the 999 the listing is expected to return.
            AddJobs(Enumerable.Range(0, 1000).Select(i => "TRIAL" + i.ToString("D4")).ToArray());

            var paused = await _api.Send<bool>("POST", "/entity-api/IntegrationEssence/UpdateScheduleState", new IntegrationScheduleStateDto { IntegrationId = "TRIAL0001", IsPaused = true });
            Assert.True(paused.Body);

            var list = (await _api.Send<IntegrationEssenceDto[]>("GET", "/entity-api/IntegrationEssence")).Body;
            // 1000 rows exist, but only 999 come back, so the listing is capped at that number.
            Assert.Equal(999, list.Length);
            // The paused flag is read back through the single-integration route rather than from
            // the capped list.
            Assert.True((await _api.Send<IntegrationEssenceDto>("GET", "/entity-api/IntegrationEssence/GetIntegrationsForUserRequest/TRIAL0001")).Body.IsPaused);
        }

        [Fact]
        public async Task StoredSecretIsRevealedOnlyForARegisteredField()
        {
            await _api.Send<DbConnectionDto>("POST", "/entity-api/DatabaseConnection",
                new DbConnectionDto { Id = "HR", Description = "HR DB", ConnectionString = "Server=hr;Password=s3cret" });

            // The route names the entity, the record id and the field whose stored value is to be
            // returned.
            var revealed = await _api.Send<string>("GET", "/entity-api/SecretReveal/DatabaseConnection/HR/ConnectionString");
            Assert.Equal((HttpStatusCode.OK, "Server=hr;Password=s3cret"), (revealed.Status, revealed.Body));
            // Description is not a secret field, so asking to reveal it gives 404 rather than the
            // value.
            Assert.Equal(HttpStatusCode.NotFound, (await _api.Send<string>("GET", "/entity-api/SecretReveal/DatabaseConnection/HR/Description")).Status);
        }

        [Fact]
        public async Task NextNumberShownOnTheCountersPageIsNotTakenFromTheJobs()
        {
            // With prefix "O", start 1, step 1 and length 6, the first number is "O" followed by
            // five digits, "O00001".
            await _api.Send<CounterDto>("POST", "/entity-api/Counters", new CounterDto { CounterId = "ORD", Description = "Orders", Prefix = "O", Suffix = "", EvaluateFormula = "", Step = 1, StartingValue = 1, CounterLength = 6 });
            var counter = (await _api.Send<CounterDto>("GET", "/entity-api/Counters/ORD")).Body;

            // The engine's counter function (102) and the counters page, which shows the next number read-only.
            var builder = new ContainerBuilder();
            // Registers the session and MediatR with static multitenancy, as the engine's counter
            // function uses them, so CounterGenerator reads the counter from the same database.
            builder.RegisterSessionBuilder().RegisterMediatrWithStaticMultiTenancy();
            builder.RegisterType<WindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>();
            using var container = builder.Build();
            // Each call gets its own lifetime scope and a new CounterGenerator over the counter
            // read from the API, and blocks on the result.
            string Next(bool readOnly)
            {
                using var scope = container.BeginLifetimeScope();
                return new CounterGenerator(counter, scope.Resolve<IMediator>(), null).GetNextSequence(readOnly).GetAwaiter().GetResult();
            }

            // Trace: false takes O00001. Two read-only calls both show O00002 without advancing.
            // The next false takes O00002, and the last false takes O00003.
            Assert.Equal(new[] { "O00001", "O00002", "O00002", "O00002", "O00003" }, new[] { Next(false), Next(true), Next(true), Next(false), Next(false) });
        }

        /// <summary>Jobs as the product keeps them: a JOBDETAIL row each.</summary>
        private void AddJobs(params string[] jobIds)
        {
            // One batch holds one INSERT per job id, using the id as JOBID and JOBDESC, NEXTNO 1
            // and "<id>.xml" as JOBCONFIG. The whole batch runs in a single ExecuteNonQuery.
            var batch = new StringBuilder();
            foreach (string jobId in jobIds)
                batch.Append("INSERT INTO JOBDETAIL (JOBID, JOBDESC, NEXTNO, JOBCONFIG) VALUES ('").Append(jobId).Append("', '").Append(jobId).Append("', 1, '").Append(jobId).Append(".xml');\n");
            using (var connection = _api.Open())
                new SqlCommand(batch.ToString(), connection).ExecuteNonQuery();
        }
    }
}

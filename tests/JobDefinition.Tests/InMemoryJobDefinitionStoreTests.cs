/*
 * Checks the in-memory store of loaded job-definition state, keyed by tenant and user: GetOrCreate
 * returns one instance per key until it is removed, removing one user leaves another's state
 * alone, and saving the stored instance back keeps its integration securities.
 */
using Pelrobex.Data.Model.Integration;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Providers;
using Xunit;

namespace JobDefinition.Tests
{
    public class InMemoryJobDefinitionStoreTests
    {
        [Fact]
        public void RemovingOneUsersStateKeepsTheOtherUsersState()
        {
            var store = new InMemoryJobDefinitionStore();
            // Both users share tenant 1, so their states differ only by user name.
            var tenant = new CapturedValueTenantProvider(1);
            LoadedJobDefinitionState alice = store.GetOrCreate(tenant, "alice");
            LoadedJobDefinitionState bob = store.GetOrCreate(tenant, "bob");

            Assert.True(store.Remove(tenant, "alice"));

            Assert.Same(bob, store.GetOrCreate(tenant, "bob"));
            // After removal the same key yields a new instance.
            Assert.NotSame(alice, store.GetOrCreate(tenant, "alice"));
        }

        [Fact]
        public void SavingTheStoredStateBackKeepsItsIntegrationSecurities()
        {
            var store = new InMemoryJobDefinitionStore();
            var tenant = new CapturedValueTenantProvider(1);
            LoadedJobDefinitionState state = store.GetOrCreate(tenant, "alice");
            state.IntegrationSecurities.Add(new IntegrationSecurityDto { ApplicationId = "app", RoleId = 2 });

            // The instance saved is the one the store already holds; exactly one security must
            // remain, so the save neither clears nor duplicates the list.
            store.Save(tenant, "alice", state);

            Assert.Single(store.GetOrCreate(tenant, "alice").IntegrationSecurities);
        }
    }
}

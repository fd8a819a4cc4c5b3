// The chat tools' lookups (096's LookupTableTools, SetupItemTools) over stand-ins of the entity persistence clients that
// keep what is written: an entry's value changed without its fields keeps its stored fields and description; a SQL
// lookup is shown without the password of its connection string.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Data.Model.Lookups;
using Xunit;

namespace ChatOrchestrator.Tests
{
    public class LookupToolsTests
    {
        [Fact]
        public async Task AnEntrysValueChangedWithoutItsFieldsKeepsThem()
        {
            // The table client returns one VAT table with Fld01 enabled and named Rate, so the
            // field object later given as {"Rate":"0.2"} is expected to land in Fld01 of the
            // stored entry.
            var entries = new Entries();
            var tools = new LookupTableTools(new Tables(), entries);

            // The first call writes the value 20 together with the description Standard and Rate
            // 0.2.
            await tools.AddOrUpdateLookupEntry("VAT", "UK", "20", "Standard", "{\"Rate\":\"0.2\"}");
            // The second call gives only the lookup id, key and new value. The test expects the
            // tool to start from the stored entry, so that the description and fields left out are
            // kept rather than blanked.
            await tools.AddOrUpdateLookupEntry("VAT", "UK", "21");

            // Single holds because Entries.AddOrUpdateAsync first removes any entry with the same
            // key, so the two writes leave one entry; a duplicate would make Single throw.
            LookupEntryDto stored = entries.Stored.Single();
            // The tuple checks all three at once: the new value 21, with Standard and 0.2 carried
            // over from the first write.
            Assert.Equal(("21", "Standard", "0.2"), (stored.LookupResult, stored.Description, stored.Fld01));
        }

        [Fact]
        public async Task ASqlLookupIsShownWithoutItsPassword()
        {
            var lookup = new LookupDto { Id = "CUST", ConnectionString = "Server=db1;Database=Sales;User Id=reader;Password=s3cret" };
            // Null is passed for the other eleven dependencies, so the test relies on GetLookup
            // reading only the lookup client.
            var tools = new SetupItemTools(new Lookups(lookup), null, null, null, null, null, null, null, null, null, null, null);

            string shown = await tools.GetLookup("CUST");

            // The server name must still appear, so the connection string is shown with only its
            // password taken out, not dropped as a whole.
            Assert.Contains("db1", shown);
            Assert.DoesNotContain("s3cret", shown);
        }

        /// <summary>
        /// Returns the one given lookup for any id. The list holds only that lookup, writes hand
        /// the dto straight back and deletes report false.
        /// </summary>
        private sealed class Lookups(LookupDto lookup) : IEntityPersistenceLookupClient
        {
            public Task<IReadOnlyList<LookupDto>> ListAsync(CancellationToken ct = default) => Task.FromResult<IReadOnlyList<LookupDto>>(new[] { lookup });
            public Task<LookupDto> GetAsync(string lookupId, CancellationToken ct = default) => Task.FromResult(lookup);
            public Task<LookupDto> AddOrUpdateAsync(LookupDto dto, CancellationToken ct = default) => Task.FromResult(dto);
            public Task<bool> DeleteAsync(string lookupId, CancellationToken ct = default) => Task.FromResult(false);
        }

        /// <summary>
        /// Returns the same VAT table for any id, and it is the only one listed.
        /// </summary>
        private sealed class Tables : IEntityPersistenceLookupTableClient
        {
            private readonly LookupTableDto _table = new LookupTableDto { LookupId = "VAT", Fld01Enabled = true, Fld01Name = "Rate" };
            public Task<IReadOnlyList<LookupTableDto>> ListAsync(CancellationToken ct = default) => Task.FromResult<IReadOnlyList<LookupTableDto>>(new[] { _table });
            public Task<LookupTableDto> GetAsync(string lookupTableId, CancellationToken ct = default) => Task.FromResult(_table);
            public Task<LookupTableDto> AddOrUpdateAsync(LookupTableDto dto, CancellationToken ct = default) => Task.FromResult(dto);
            public Task<bool> DeleteAsync(string lookupTableId, CancellationToken ct = default) => Task.FromResult(false);
        }

        /// <summary>
        /// Entries are matched by LookupKey alone and the lookup id is ignored, which is enough
        /// while every test writes to VAT.
        /// </summary>
        private sealed class Entries : IEntityPersistenceLookupEntryClient
        {
            public List<LookupEntryDto> Stored { get; } = new List<LookupEntryDto>();
            /// <summary>
            /// ToList hands out a copy, so a caller iterating the list is not disturbed by later
            /// writes to Stored.
            /// </summary>
            public Task<IReadOnlyList<LookupEntryDto>> ListAsync(string lookupId, CancellationToken ct = default) => Task.FromResult<IReadOnlyList<LookupEntryDto>>(Stored.ToList());
            public Task<LookupEntryDto> AddOrUpdateAsync(LookupEntryDto dto, CancellationToken ct = default)
            {
                Stored.RemoveAll(e => e.LookupKey == dto.LookupKey);
                Stored.Add(dto);
                return Task.FromResult(dto);
            }
            /// <summary>
            /// Reports true when at least one entry with that key was removed.
            /// </summary>
            public Task<bool> DeleteAsync(string lookupId, string lookupKey, CancellationToken ct = default) => Task.FromResult(Stored.RemoveAll(e => e.LookupKey == lookupKey) > 0);
        }
    }
}

// The chat tools' webservice behaviours (096's WebserviceBehaviourTools) over a stand-in of the entity persistence
// client that keeps what is written: creating a behaviour under an id in use leaves the stored one as it was.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Data.Model.WebBehaviours;
using Xunit;

namespace ChatOrchestrator.Tests
{
    public class WebserviceBehaviourToolsTests
    {
        [Fact]
        public async Task CreatingABehaviourUnderAnIdInUseKeepsTheStoredOne()
        {
            var behaviours = new Behaviours();
            // Only the behaviour client is given and the other two dependencies are null, so
            // creation must need nothing else.
            var tools = new WebserviceBehaviourTools(behaviours, null, null);

            await tools.CreateWebserviceBehaviour("SHOP", "Shop", "https://shop.example/api", null);
            // The same id with a different name and URL is expected to come back as a message
            // string, not an exception.
            string again = await tools.CreateWebserviceBehaviour("SHOP", "Other", "https://other.example/api", null);

            Assert.Contains("already exists", again);
            // Behaviours.CreateOrUpdateAsync overwrites without checking, so the first URL
            // survives only if the tool refuses before writing.
            Assert.Equal("https://shop.example/api", behaviours.Stored["SHOP"].BaseUrl);
        }

        private sealed class Behaviours : IEntityPersistenceWebserviceClient
        {
            public Dictionary<string, WebBehaviourDto> Stored { get; } = new Dictionary<string, WebBehaviourDto>();
            public Task<IReadOnlyList<WebBehaviourDto>> ListAsync(CancellationToken ct = default) => Task.FromResult<IReadOnlyList<WebBehaviourDto>>(Stored.Values.ToList());
            /// <summary>
            /// GetValueOrDefault gives null for an unknown id, which is how the tool sees an id
            /// that is free.
            /// </summary>
            public Task<WebBehaviourDto> GetAsync(string behaviourId, CancellationToken ct = default) => Task.FromResult(Stored.GetValueOrDefault(behaviourId));
            /// <summary>
            /// The assignment replaces any entry under the same BehaviourId and yields the dto that
            /// was written.
            /// </summary>
            public Task<WebBehaviourDto> CreateOrUpdateAsync(WebBehaviourDto dto, CancellationToken ct = default) => Task.FromResult(Stored[dto.BehaviourId] = dto);
            public Task<bool> DeleteAsync(string behaviourId, CancellationToken ct = default) => Task.FromResult(Stored.Remove(behaviourId));
        }
    }
}

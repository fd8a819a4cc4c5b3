/*
 * Converts lookup key entities to DTOs and back, and rebuilds an entity's six multi-key links from
 * the repository. Going from entity to DTO is synchronous: the min/max pairs and result are
 * copied, and each multi-key is converted by LookupMultiKeyMapper. Going from DTO to entity either
 * fills a new LookupKey or overwrites a given one, then awaits AssociateMultiKeys.
 * AssociateMultiKeys loads each referenced multi-key by id. A semaphore created for that call lets
 * only one lookup use the repository at a time, and any failures are rethrown as a single
 * exception.
 */
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Utils.Async;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupKeyMapper
    {
        /// <summary>
        /// Makes no repository call. The DTO gets whatever LookupMultiKeyMapper returns for each of
        /// the six multi-key slots.
        /// </summary>
        public static LookupKeyDto Build(LookupKey lookupKey)
        {
            return new LookupKeyDto
            {
                Id = lookupKey.Id,
                LookupId = lookupKey.LookupId,
                Key1Min = lookupKey.Key1Min,
                Key1Max = lookupKey.Key1Max,
                Key1MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key1MultiKey),
                Key2Min = lookupKey.Key2Min,
                Key2Max = lookupKey.Key2Max,
                Key2MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key2MultiKey),
                Key3Min = lookupKey.Key3Min,
                Key3Max = lookupKey.Key3Max,
                Key3MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key3MultiKey),
                Key4Min = lookupKey.Key4Min,
                Key4Max = lookupKey.Key4Max,
                Key4MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key4MultiKey),
                Key5Min = lookupKey.Key5Min,
                Key5Max = lookupKey.Key5Max,
                Key5MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key5MultiKey),
                Key6Min = lookupKey.Key6Min,
                Key6Max = lookupKey.Key6Max,
                Key6MultiKey = LookupMultiKeyMapper.Build(lookupKey.Key6MultiKey),
                ResultId = lookupKey.ResultId,
                ResultValue = lookupKey.ResultValue
            };
        }

        /// <summary>
        /// The Id comes from the DTO. The six multi-key properties are filled only once
        /// AssociateMultiKeys finishes, and the returned task faults if any of those retrievals
        /// fails.
        /// </summary>
        public static async Task<LookupKey> Build(LookupKeyDto lookupKeyDto, HibernateRepository repository)
        {
            var lookupKey = new LookupKey
            {
                Id = lookupKeyDto.Id,
                LookupId = lookupKeyDto.LookupId,
                Key1Min = lookupKeyDto.Key1Min,
                Key1Max = lookupKeyDto.Key1Max,
                Key2Min = lookupKeyDto.Key2Min,
                Key2Max = lookupKeyDto.Key2Max,
                Key3Min = lookupKeyDto.Key3Min,
                Key3Max = lookupKeyDto.Key3Max,
                Key4Min = lookupKeyDto.Key4Min,
                Key4Max = lookupKeyDto.Key4Max,
                Key5Min = lookupKeyDto.Key5Min,
                Key5Max = lookupKeyDto.Key5Max,
                Key6Min = lookupKeyDto.Key6Min,
                Key6Max = lookupKeyDto.Key6Max,
                ResultId = lookupKeyDto.ResultId,
                ResultValue = lookupKeyDto.ResultValue
            };
            await AssociateMultiKeys(lookupKeyDto, lookupKey, repository);
            return lookupKey;
        }

        /// <summary>
        /// Overwrites the passed entity in place, Id included, and returns that same instance. Each
        /// multi-key slot is replaced, so a slot whose DTO multi-key is null or has Id 0 becomes
        /// null.
        /// </summary>
        public static async Task<LookupKey> Build(LookupKeyDto lookupKeyDto, LookupKey lookupKey, HibernateRepository repository)
        {
            lookupKey.Id = lookupKeyDto.Id;
            lookupKey.LookupId = lookupKeyDto.LookupId;
            lookupKey.Key1Min = lookupKeyDto.Key1Min;
            lookupKey.Key1Max = lookupKeyDto.Key1Max;
            lookupKey.Key2Min = lookupKeyDto.Key2Min;
            lookupKey.Key2Max = lookupKeyDto.Key2Max;
            lookupKey.Key3Min = lookupKeyDto.Key3Min;
            lookupKey.Key3Max = lookupKeyDto.Key3Max;
            lookupKey.Key4Min = lookupKeyDto.Key4Min;
            lookupKey.Key4Max = lookupKeyDto.Key4Max;
            lookupKey.Key5Min = lookupKeyDto.Key5Min;
            lookupKey.Key5Max = lookupKeyDto.Key5Max;
            lookupKey.Key6Min = lookupKeyDto.Key6Min;
            lookupKey.Key6Max = lookupKeyDto.Key6Max;
            lookupKey.ResultId = lookupKeyDto.ResultId;
            lookupKey.ResultValue = lookupKeyDto.ResultValue;
            await AssociateMultiKeys(lookupKeyDto, lookupKey, repository);
            return lookupKey;
        }

        /// <summary>
        /// The six multi-key lookups take turns on the repository, and each task writes only its own slot, so
        /// no two tasks touch the same property.
        /// </summary>
        private static async Task AssociateMultiKeys(LookupKeyDto lookupKeyDto, LookupKey lookupKey,
            HibernateRepository repository)
        {
            // Created fresh on each call with a count of 1. It therefore orders only the six
            // lookups of this call, not other callers using the same repository.
            var sessionGate = new System.Threading.SemaphoreSlim(1, 1);
            var key1MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key1MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key1MultiKey, repository, sessionGate);
            });

            var key2MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key2MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key2MultiKey, repository, sessionGate);
            });

            var key3MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key3MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key3MultiKey, repository, sessionGate);
            });

            var key4MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key4MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key4MultiKey, repository, sessionGate);
            });

            var key5MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key5MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key5MultiKey, repository, sessionGate);
            });

            var key6MultiKeyFeed = Task.Run(async () =>
            {
                lookupKey.Key6MultiKey = await GetMultiKeyInTurn(lookupKeyDto.Key6MultiKey, repository, sessionGate);
            });

            // WhenAll completes only after all six tasks end, so if one retrieval fails the others
            // still run and assign their slots.
            var allSetsCompleted = Task.WhenAll(key1MultiKeyFeed, key2MultiKeyFeed, key3MultiKeyFeed, key4MultiKeyFeed,
                key5MultiKeyFeed, key6MultiKeyFeed);
            try
            {
                await allSetsCompleted;
            }
            catch (System.Exception)
            {
                // The thrown exception is a plain System.Exception whose message comes from
                // GetMessages on the aggregate exception. The original exceptions are not attached
                // as the inner exception, so their types and stack traces are not kept.
                throw new System.Exception(allSetsCompleted.Exception.GetMessages());
            }
        }

        private static async Task<LookupMultiKey> GetMultiKey(LookupMultiKeyDto lookupMultiKey,
            HibernateRepository repository)
        {
            // A null DTO or an Id of 0 means no multi-key and returns null without a query. For
            // example, a Key3MultiKey DTO with Id 0 clears lookupKey.Key3MultiKey.
            if (lookupMultiKey == null || lookupMultiKey.Id == 0)
                return null;
            return await repository.Retrieve<LookupMultiKey>(lookupMultiKey.Id);
        }

        private static async Task<LookupMultiKey> GetMultiKeyInTurn(LookupMultiKeyDto lookupMultiKey,
            HibernateRepository repository, System.Threading.SemaphoreSlim sessionGate)
        {
            // The release sits in finally so that a retrieval that throws still frees the gate for
            // the remaining waiting tasks.
            await sessionGate.WaitAsync();
            try
            {
                return await GetMultiKey(lookupMultiKey, repository);
            }
            finally
            {
                sessionGate.Release();
            }
        }
    }
}

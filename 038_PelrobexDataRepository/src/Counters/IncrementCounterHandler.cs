/*
 * Hands out the next value of a per-key counter. Handle first calls TryGetUpdateCounterKey, which
 * adds IncrementBy to NextValue of the matching CounterKey in one database UPDATE and then rereads
 * the row. Only when no row matched does Handle build a new CounterKey at StartingValue and store
 * it through Insert. With ReadOnlyRequest the UPDATE becomes a COUNT and nothing is stored.
 */
using MediatR;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Data.Model.Counters;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Counters {
    public class IncrementCounterHandler : IRequestHandler<IncrementCounterCommand, CounterKeyDto> {
        private readonly HibernateRepository _repository;

        public IncrementCounterHandler(HibernateRepository repository) {
            _repository = repository;
        }

        public async Task<CounterKeyDto> Handle(IncrementCounterCommand request, CancellationToken cancellationToken) {
            var (exists, existingCounterKey) = await TryGetUpdateCounterKey(request);
            if (exists)
            {
                // Returns the value after this increment. For example, a stored 5 with IncrementBy
                // 1 returns 6. A read-only request stores nothing and returns that same value.
                var counterKeyDto = CounterKeyMapper.Build(existingCounterKey!);
                if (request.ReadOnlyRequest) {
                    counterKeyDto.NextValue += request.IncrementBy;
                }
                return counterKeyDto;
            }

            // A new key is returned at StartingValue, not StartingValue plus IncrementBy. With
            // StartingValue 1, the first call returns 1; the next call finds the row, updates it
            // to 2 and returns 2.
            var counterKey = new CounterKey {
                Key = request.CounterKey,
                CounterId = request.CounterId,
                NextValue = request.StartingValue,
            };
            await Insert(counterKey, request);
            return CounterKeyMapper.Build(counterKey);
        }

        private async Task<(bool,CounterKey?)> TryGetUpdateCounterKey(IncrementCounterCommand request) {
            // The database does the addition as NextValue = NextValue + IncrementBy, rather than
            // working on a value loaded into memory. Both branches yield the number of matching
            // rows.
            var recordsUpdated = request.ReadOnlyRequest
                ? await _repository.Query<CounterKey>()
                    .Where(ctrKey => ctrKey.CounterId == request.CounterId &&
                     ctrKey.Key == request.CounterKey)
                    .CountAsync()
                : await _repository.Query<CounterKey>()
            .Where(ctrKey => ctrKey.CounterId == request.CounterId &&
                 ctrKey.Key == request.CounterKey)
                .UpdateBuilder()
                .Set(ctrKey => ctrKey.NextValue, ctrKey => ctrKey.NextValue + request.IncrementBy)
                .UpdateAsync();

            // Zero matching rows means the key doesn't exist yet, and Handle then creates it.
            if (recordsUpdated == 0)
            {
                return (false, null);
            }

            // A bulk UPDATE goes straight to the database and leaves entities already in the
            // session unchanged. The row is therefore read again with caching off, and refreshed
            // before its NextValue is used.
            var counterKey = await _repository
                .Query<CounterKey>()
                .Where(ctrKey => ctrKey.CounterId == request.CounterId &&
                 ctrKey.Key == request.CounterKey)
                .WithOptions(o => o
                    .SetCacheable(false)
                    .SetCacheMode(CacheMode.Ignore)
                    .SetFlushMode(FlushMode.Always))
                .FirstOrDefaultAsync();

            await _repository.RefreshObject<CounterKey>(counterKey!);
            return (true, counterKey);
        }

        private async Task<CounterKey> Insert(CounterKey counterKey, IncrementCounterCommand request) {
            // A read-only request never writes the new key, so the key exists only in the returned
            // DTO.
            if (!request.ReadOnlyRequest) {
                await _repository.Update<CounterKey>(counterKey);
            }
            return counterKey;
        }

        private async Task<CounterKey> Update(CounterKey counterKey, IncrementCounterCommand request) {
            if (request.ReadOnlyRequest) {
                return counterKey;
            }
            await _repository.RefreshObject<CounterKey>(counterKey, LockMode.Force);

            counterKey.NextValue += request.IncrementBy;
            await _repository.Update<CounterKey>(counterKey);
            return counterKey;
        }
    }
}

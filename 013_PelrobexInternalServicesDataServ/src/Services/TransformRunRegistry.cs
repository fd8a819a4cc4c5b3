/*
 * Keeps a thread-safe map from string keys to running TransactionFactoryDataProducer instances,
 * backed by a ConcurrentDictionary. Register replaces any producer already stored under the key.
 */
using Pelrobex.InternalServices.DataService.Data;

namespace Pelrobex.InternalServices.DataService.Services
{
    public interface ITransformRunRegistry
    {
        void Register(string key, TransactionFactoryDataProducer producer);
        bool TryGet(string key, out TransactionFactoryDataProducer? producer);
        bool Remove(string key, TransactionFactoryDataProducer producer);
    }

    public class TransformRunRegistry : ITransformRunRegistry
    {
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, TransactionFactoryDataProducer> _producers = new();

        public void Register(string key, TransactionFactoryDataProducer producer)
            => _producers[key] = producer;

        public bool TryGet(string key, out TransactionFactoryDataProducer? producer)
            => _producers.TryGetValue(key, out producer);

        /// <summary>
        /// The key is removed only if it still maps to this producer, so an older owner cannot
        /// remove a newer registration.
        /// </summary>
        public bool Remove(string key, TransactionFactoryDataProducer producer)
            => _producers.TryRemove(System.Collections.Generic.KeyValuePair.Create(key, producer));
    }
}

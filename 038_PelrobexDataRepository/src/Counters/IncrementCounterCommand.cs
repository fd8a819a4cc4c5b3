using MediatR;
using Pelrobex.Data.Model.Counters;
using System;

namespace Pelrobex.Data.Repository.Counters {
    /// <summary>
    /// Gets the next value for a key. The key row is created on first use with StartingValue, and
    /// later calls add IncrementBy to it.
    /// </summary>
    [Serializable]
    public class IncrementCounterCommand : IRequest<CounterKeyDto>, ISerializableRequest {
        /// <summary>
        /// With readOnlyRequest set, nothing is saved: a new key is not stored and an existing key is not incremented.
        /// </summary>
        public IncrementCounterCommand(string counterId, string counterKey, int startingValue = 1, int incrementBy = 1, bool readOnlyRequest = false) {
            CounterId = counterId;
            CounterKey = counterKey;
            StartingValue = startingValue;
            IncrementBy = incrementBy;
            ReadOnlyRequest = readOnlyRequest;
        }
        public string CounterId { get; }
        public string CounterKey { get; }
        public int StartingValue { get; }
        public int IncrementBy { get; }
        public bool ReadOnlyRequest { get; }
    }
}

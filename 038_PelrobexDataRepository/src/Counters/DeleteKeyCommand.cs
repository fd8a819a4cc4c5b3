/*
 * Names one key of one counter to delete, by CounterId and key text; the answer tells whether a
 * matching row was found.
 */
using MediatR;
using System;

namespace Pelrobex.Data.Repository.Counters
{
    [Serializable]
    public class DeleteKeyCommand : IRequest<bool>, IPersistableRequest {
        public DeleteKeyCommand(string counterId, string counterKey) {
            CounterId = counterId;
            CounterKey = counterKey;
        }

        public string CounterId { get; }
        public string CounterKey { get;}
    }
}

/*
 * Names, by CounterId, the counter to delete; the handler answers false when none exists.
 */
using MediatR;
using System;

namespace Pelrobex.Data.Repository.Counters {
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest {
        public DeleteCommand(string counterId) {
            CounterId = counterId;
        }
        public string CounterId { get; }
    }
}

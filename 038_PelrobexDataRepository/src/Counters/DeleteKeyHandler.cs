/*
 * Deletes the single CounterKey that matches both CounterId and Key, answering false without
 * deleting when no such key exists.
 */
using MediatR;
using NHibernate.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Counters
{
    public class DeleteKeyHandler : IRequestHandler<DeleteKeyCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteKeyHandler(HibernateRepository repository) {
            _repository = repository;
        }
        public async Task<bool> Handle(DeleteKeyCommand request, CancellationToken cancellationToken)
        {
            // Matching on CounterId as well leaves a key with the same text under another counter
            // untouched.
            var counterKey = await _repository.Query<CounterKey>().FirstOrDefaultAsync(ctrKey => ctrKey.CounterId == request.CounterId && ctrKey.Key == request.CounterKey);
            if (counterKey == null)
            {
                return false;
            }
            await _repository.Delete(counterKey);
            return true;
        }
    }
}

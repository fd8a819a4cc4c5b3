/*
 * Deletes one lookup key by id through a MediatR command. It returns true once the loaded key is
 * deleted, and false when Retrieve returns no key.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupKeyDeleteCommand(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class LookupKeyDeleteHandler : IRequestHandler<LookupKeyDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupKeyDeleteCommand request, CancellationToken cancellationToken)
        {
            var item = await _repository.Retrieve<LookupKey>(request.Id);
            // A missing key ends the command with false without calling Delete.
            if (item == null)
            {
                return false;
            }
            await _repository.Delete(item);
            return true;
        }
    }
}

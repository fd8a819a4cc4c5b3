/*
 * Deletes one OAuth record by id through MediatR and reports whether anything was removed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string oAuthId)
        {
            OAuthId = oAuthId;
        }

        public string OAuthId { get; }
    }

    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            var oauth = await _repository.Retrieve<OAuth>(request.OAuthId);
            // An unknown id returns false instead of throwing, so callers can tell "not found"
            // apart from a completed delete.
            if (oauth == null) return false;
            // true is returned only after Delete completes; an exception from Delete propagates.
            await _repository.Delete(oauth);
            return true;
        }
    }
}

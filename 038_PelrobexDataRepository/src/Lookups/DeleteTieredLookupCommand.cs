/*
 * Deletes a whole tiered lookup by removing every LookupKeyDefinition and LookupKey row with the
 * given LookupId, but only once the caller has supplied the confirmation word.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using NHibernate.Linq;

    public class DeleteTieredLookupCommand : IRequest<bool>, IPersistableRequest
    {
        public string LookupId { get; set; }

        public string ConfirmationText { get; set; }
    }

    public class DeleteTieredLookupCommandHandler : IRequestHandler<DeleteTieredLookupCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteTieredLookupCommandHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteTieredLookupCommand command, CancellationToken cancellationToken)
        {
            // The comparison is exact and case-sensitive, so "delete" or " DELETE" is rejected
            // before anything is removed.
            if (command.ConfirmationText != "DELETE")
            {
                throw new InvalidOperationException("The confirmation text provided is incorrect.");
            }

            // Delete LookupKeyDefinition items
            _repository.Query<LookupKeyDefinition>()
                .Where(lkd => lkd.LookupId == command.LookupId)
                .Delete();

            // Delete LookupKey items
            _repository.Query<LookupKey>()
                .Where(lmk => lmk.LookupId == command.LookupId)
                .Delete();

            // True is returned whenever the confirmation passes, including when no rows matched
            // the LookupId.
            return await Task.FromResult(true);
        }
    }
}

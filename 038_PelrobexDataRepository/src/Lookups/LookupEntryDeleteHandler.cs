/*
 * Deletes one LookupEntry by its key pair and returns false when no entry matches.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;

    public class LookupEntryDeleteHandler : IRequestHandler<LookupEntryDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupEntryDeleteHandler(HibernateRepository repository)
            => this._repository = repository;

        public async Task<bool> Handle(LookupEntryDeleteCommand request, CancellationToken cancellationToken)
        {
            // LookupId is trimmed at both ends, so it must not be null. LookupKey is passed
            // exactly as sent.
            var query = new LookupEntry { LookupId = request.LookupId.Trim(), LookupKey = request.LookupKey };
            var lookupEntry = await this._repository.Retrieve<LookupEntry>(query);

            if (lookupEntry == null)
            {
                return false;
            }

            // True is returned only after an existing entry has been passed to Delete.
            await this._repository.Delete(lookupEntry);

            return true;
        }
    }
}

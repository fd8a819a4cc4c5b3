/*
 * Deletes one Lookup by Id. It returns false rather than throwing when the Id is null, empty or
 * not found.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;

    public class LookupDeleteHandler : IRequestHandler<LookupDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupDeleteHandler(HibernateRepository repository)
            => this._repository = repository;

        public async Task<bool> Handle(LookupDeleteCommand request, CancellationToken cancellationToken)
        {
            Lookup lookup = null;
            if (!string.IsNullOrEmpty(request.Id))
            {
                lookup = await this._repository.Retrieve<Lookup>(request.Id);
            }

            if (lookup == null)
            {
                return false;
            }

            // Reached only with a loaded record, so true means Delete was called for an existing
            // lookup.
            await this._repository.Delete(lookup);

            return true;
        }
    }
}

/*
 * Deletes a FileEvent by Id. It returns false instead of throwing when the Id is null or empty or
 * no matching record exists.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.FileEvents
{
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            FileEvent fileEvents = null;

            if (!string.IsNullOrEmpty(request.FileEventsId))
            {
                fileEvents = await _repository.Retrieve<FileEvent>(request.FileEventsId, false);
            }

            // Two cases reach this line: an empty Id that skipped the lookup, or a lookup that
            // found nothing. Both return false, so callers can tell "nothing deleted" apart from
            // success.
            if (fileEvents == null)
            {
                return false;
            }

            await _repository.Delete(fileEvents);

            return true;
        }
    }
}

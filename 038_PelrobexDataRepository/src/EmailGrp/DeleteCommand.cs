/*
 * Deletes an email group by its string Id. The handler returns false without calling Delete when
 * the Id is null or empty, or when the lookup yields no group. It returns true once Delete has
 * completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.EmailGrp
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string emailGroupId)
        {
            EmailGroupId = emailGroupId;
        }

        public string EmailGroupId { get; }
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
            EmailGroup emailGroupDb = null;
            if (!string.IsNullOrEmpty(request.EmailGroupId))
            {
                // Retrieve gets no flag here, while GetByIdHandler forwards its ThrowNoMatch
                // value.
                emailGroupDb = await _repository.Retrieve<EmailGroup>(request.EmailGroupId);
            }

            if (emailGroupDb == null)
            {
                return false;
            }

            await _repository.Delete(emailGroupDb);
            return true;
        }
    }
}

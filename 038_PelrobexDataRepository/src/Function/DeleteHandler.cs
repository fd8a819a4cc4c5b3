/*
 * Deletes a function by Id. It returns false when none is found and true once the repository
 * delete completes.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Function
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
            Functions function = null;
            // An Id of 0 is treated as absent: no lookup is made and the result is false.
            if (request.FunctionId != 0)
            {
                function = await _repository.Retrieve<Functions>(request.FunctionId);
            }

            if (function == null)
            {
                return false;
            }

            await _repository.Delete(function);
            return true;
        }
    }

}

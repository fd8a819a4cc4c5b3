/*
 * Request that names one function by integer Id for deletion. The handler reports whether it was
 * removed.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(int functionId)
        {
            FunctionId = functionId;
        }

        public int FunctionId { get; }
    }
}

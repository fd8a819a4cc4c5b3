/*
 * Wraps one POP server transfer object as a MediatR request whose handler inserts or updates the
 * stored row and returns it.
 */
using MediatR;
using Pelrobex.Data.Model.Pop;
using System;

namespace Pelrobex.Data.Repository.Pop
{
    [Serializable]
    public class AddUpdateCommand : IRequest<PopDto>, IPersistableRequest
    {
        public AddUpdateCommand(PopDto popDto)
        {
            PopDto = popDto;
        }

        public PopDto PopDto { get; }
    }
}

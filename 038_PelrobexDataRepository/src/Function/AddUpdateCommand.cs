/*
 * Request that carries one function DTO to its handler. The handler inserts it, or updates the
 * stored function that has the same integer Id.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Function;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class AddUpdateCommand : IRequest<FunctionsDto>, IPersistableRequest
    {
        public AddUpdateCommand(FunctionsDto functionsDto)
        {
            FunctionsDto = functionsDto;
        }

        public FunctionsDto FunctionsDto { get; }
    }
}

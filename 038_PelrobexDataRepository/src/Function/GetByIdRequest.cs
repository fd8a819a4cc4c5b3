/*
 * Request for one function by integer Id. An Id of zero yields a null result without any lookup.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Function;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class GetByIdRequest : IRequest<FunctionsDto>
    {
        public GetByIdRequest(int functionsId)
        {
            FunctionsId = functionsId;
        }

        public int FunctionsId { get; }
    }
}

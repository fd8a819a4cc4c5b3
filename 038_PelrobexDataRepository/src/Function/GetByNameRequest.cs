/*
 * Request for one function by its exact name. A name with no match yields a null result.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Function;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class GetByNameRequest : IRequest<FunctionsDto>
    {
        public GetByNameRequest(string functionsName)
        {
            FunctionName = functionsName;
        }

        public string FunctionName { get; }
    }
}

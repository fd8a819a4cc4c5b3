/*
 * Parameterless request for all functions, answered as a sequence of DTOs.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Function;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<FunctionsDto>>
    {
        public GetAllRequest()
        {
        }
    }
}

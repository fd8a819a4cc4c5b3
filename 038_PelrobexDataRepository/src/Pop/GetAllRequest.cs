/*
 * Parameterless MediatR request for all POP server records as PopEssenceDto items.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.Data.Repository.Pop
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<PopEssenceDto>>
    {
        public GetAllRequest()
        {
        }
    }
}

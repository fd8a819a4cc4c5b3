/*
 * Parameterless MediatR request whose handler returns all OAuth records as OAuthDto objects.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<OAuthDto>>
    {
        public GetAllRequest()
        {
        }
    }
}

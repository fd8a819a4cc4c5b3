/*
 * Parameterless MediatR request answered with every OAuth record in view-model form, as
 * OAuthViewModelDto objects.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Repository.OAuth
{
    [Serializable]
    public class GetAllWithViewModelRequest : IRequest<IEnumerable<OAuthViewModelDto>>
    {
        public GetAllWithViewModelRequest()
        {
        }
    }
}

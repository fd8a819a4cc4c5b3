/*
 * Request with no parameters that asks for all basic-auth records as DTOs.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.BasicAuth;


namespace Pelrobex.Data.Repository.BasicAuth
{
    [System.Serializable]
    // ReSharper disable once UnusedType.Global
    public class GetAllRequest : IRequest<IEnumerable<BasicAuthDto>>
    {
    }
}

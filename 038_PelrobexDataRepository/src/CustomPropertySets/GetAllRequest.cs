/*
 * Parameterless mediator request whose handler answers with a list of custom property set DTOs.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [System.Serializable]
    public class GetAllRequest : IRequest<IList<CustomPropertySetDto>>
    {
    }
}

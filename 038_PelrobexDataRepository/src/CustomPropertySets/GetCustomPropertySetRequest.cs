/*
 * Mediator request carrying only a set id; unlike GetByIdRequest, it has no option to include the
 * set's properties.
 */
using MediatR;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [System.Serializable]
    public class GetCustomPropertySetRequest : IRequest<CustomPropertySetDto>
    {
        public GetCustomPropertySetRequest(int customPropertySetId)
        {
            CustomPropertySetId = customPropertySetId;
        }

        public int CustomPropertySetId { get; }
    }
}

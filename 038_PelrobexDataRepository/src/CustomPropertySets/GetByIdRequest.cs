/*
 * Asks for one custom property set by id. includeProperties defaults to false, so the returned DTO
 * leaves out the set's properties unless a caller passes true.
 */
using MediatR;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [System.Serializable]
    public class GetByIdRequest : IRequest<CustomPropertySetDto>
    {
        public GetByIdRequest(int customPropertySetId, bool includeProperties = false)
        {
            CustomPropertySetId = customPropertySetId;
            IncludeProperties = includeProperties;
        }

        public int CustomPropertySetId { get; }
        public bool IncludeProperties { get; }
    }
}

/*
 * Carries the id of the custom property set whose deletion is being checked; the handler answers
 * true when nothing references it.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [Serializable]
    public class CanDeleteCustomPropertySetRequest: IRequest<bool>
    {
        public CanDeleteCustomPropertySetRequest(int customPropertySetId)
        {
            CustomPropertySetId = customPropertySetId;
        }
        
        public int CustomPropertySetId { get; }
    }
}

/*
 * Turns a set entity into its DTO. Properties are mapped through CustomPropertyMapper only when
 * includeProperties is true; otherwise Properties is null, not an empty list, so callers must test
 * for null.
 */
using System.Linq;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Repository.CustomProperties;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    public static class CustomPropertySetMapper
    {
        public static CustomPropertySetDto Build(CustomPropertySet customPropertySet, bool includeProperties = false)
        {
            return new CustomPropertySetDto
            {
                CustomPropertySetId = customPropertySet.CustomPropertySetId,
                Name = customPropertySet.Name,
                Properties = includeProperties
                    ? customPropertySet.CustomProperties.Select(CustomPropertyMapper.Build).ToList()
                    : null
            };
        }
    }
}

/*
 * Builds CustomPropertyValueDto objects from stored values. It also creates new value entities
 * linked to a property and a web user.
 */
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.CustomProperties;

public static class CustomPropertyValueMapper
{
    /// <summary>
    /// The configuration and name come from the linked CustomProperty, not from the value row, so
    /// CustomProperty must be loaded.
    /// </summary>
    public static CustomPropertyValueDto Build(CustomPropertyValue customPropertyValue)
    {
        var configuration = CustomPropertyMapper.BuildCustomPropertyConfiguration(customPropertyValue.CustomProperty.Configuration);

        return new CustomPropertyValueDto
        {
            CustomPropertyValueId = customPropertyValue.CustomPropertyValueId,
            Value = customPropertyValue.Value,
            CustomPropertyName = customPropertyValue.CustomProperty.Name,
            Configuration = configuration
        };
    }


    public static CustomPropertyValue Build(
        CustomProperty customProperty,
        WebUser webUser
    )
    {
        // Sets both the ids, which are the columns that are written, and the references. Value is
        // left null, and the id stays 0 until the insert.
        return new CustomPropertyValue
        {
            CustomPropertyId = customProperty.CustomPropertyId,
            WebUserId = webUser.WebUserId,
            CustomProperty = customProperty,
            WebUser = webUser

        };
    }
}

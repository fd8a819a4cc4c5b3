/*
 * Converts between CustomProperty entities and CustomPropertyDto objects. The Configuration object
 * on the DTO is stored on the entity as a JSON string, and BuildCustomPropertyConfiguration turns
 * that string back into an object when reading. Reading is lenient: an empty string or JSON that
 * fails to parse gives a null configuration instead of an error.
 */
using System;
using Newtonsoft.Json;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.Utils.Entities.JsonObjects;

namespace Pelrobex.Data.Repository.CustomProperties;

public static class CustomPropertyMapper
{
    /// <summary>
    /// Reads the set id through the CustomPropertySet reference, so that reference must be loaded
    /// and non-null.
    /// </summary>
    public static CustomPropertyDto Build(CustomProperty customProperty)
    {
        var configuration = BuildCustomPropertyConfiguration(customProperty.Configuration);

        return new CustomPropertyDto
        {
            CustomPropertySetId = customProperty.CustomPropertySet.CustomPropertySetId,
            CustomPropertyId = customProperty.CustomPropertyId,
            Name = customProperty.Name,
            Configuration = configuration
        };
    }
    
    /// <summary>
    /// Ties the new entity to the given set and serializes the configuration to JSON. A null
    /// configuration is stored as the text null.
    /// </summary>
    public static CustomProperty Build(CustomPropertySet customPropertySet, CustomPropertyDto customPropertyDto)
    {
        return new CustomProperty
        {
            CustomPropertySet = customPropertySet,
            CustomPropertyId = customPropertyDto.CustomPropertyId,
            Name = customPropertyDto.Name,
            Configuration = JsonConvert.SerializeObject(customPropertyDto.Configuration)
        };
    }
    
    /// <summary>
    /// Changes only the name and configuration, so the set and id of an existing property stay as
    /// they are.
    /// </summary>
    public static CustomProperty BuildToUpdate(CustomProperty customProperty, CustomPropertyDto customPropertyDto)
    {
        customProperty.Name = customPropertyDto.Name;
        customProperty.Configuration = JsonConvert.SerializeObject(customPropertyDto.Configuration);

        return customProperty;
    }
    
    /// <summary>
    /// Parses stored JSON into a configuration object. For example, an empty string returns null
    /// straight away, the text null deserializes to null, and malformed JSON returns null from the
    /// catch.
    /// </summary>
    public static CustomPropertyConfiguration? BuildCustomPropertyConfiguration(string? customPropertyConfiguration)
    {
        if (string.IsNullOrEmpty(customPropertyConfiguration))
        {
            return null;
        }

        try
        {
            return JsonConvert.DeserializeObject<CustomPropertyConfiguration>(customPropertyConfiguration);
        }
        catch (Exception ex)
        {
            return null;
        }
    }
}

/*
 * Maps CustomProperty to the CUSTOMPROPERTIES table. Its id is generated by the database as an
 * identity, and the tenant and name are required. The map links each property to its
 * CustomPropertySet and makes it the owner of its values in CUSTOMPROPERTYVALUES, with cascades so
 * that saves and deletes reach those values.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.CustomProperties;

public sealed class CustomPropertyMap : ClassMap<CustomProperty>
{
    public const string TABLE_NAME = "CUSTOMPROPERTIES";
    public const string FIELD_CUSTOM_PROPERTY_ID = "CUSTOMPROPERTYID";
    private const string FIELD_NAME = "NAME";
    private const string FIELD_CONFIGURATION = "CONFIGURATION";
    private const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";

    public const string FIELD_TENANTID = "TENANTID";
    
    private string[] FOREIGN_KEYS;
    private string[] FOREIGN_KEYS_CUSTOMPROPERTYSET;

    public CustomPropertyMap()
    {
        FOREIGN_KEYS = new string[] { FIELD_CUSTOM_PROPERTY_ID };
        FOREIGN_KEYS_CUSTOMPROPERTYSET = new string[] { FIELD_CUSTOM_PROPERTY_SET_ID };

        Table(TABLE_NAME);
        // With identity generation the database assigns the id on insert, and the id is known only
        // after that insert.
        Id(x => x.CustomPropertyId, FIELD_CUSTOM_PROPERTY_ID).Not.Nullable().GeneratedBy.Identity();
        Map(x => x.TenantId, FIELD_TENANTID).Not.Nullable();
        // Name is required and limited to 128 characters. Configuration may be null.
        Map(x => x.Name, FIELD_NAME).Not.Nullable().Length(128);
        Map(x => x.Configuration, FIELD_CONFIGURATION).Nullable();

        // If the referenced set row is missing, NHibernate leaves CustomPropertySet null instead
        // of throwing.
        References(x => x.CustomPropertySet).Columns(FOREIGN_KEYS_CUSTOMPROPERTYSET).NotFound.Ignore();
        
        // The values are joined to this property through CUSTOMPROPERTYID.
        HasMany(x => x.InternalPropertyValues)
            .AsBag()
            .KeyColumns.Add(FOREIGN_KEYS)
            .Table("CUSTOMPROPERTYVALUES")
            .Inverse()
            .Cascade.AllDeleteOrphan();
        
    }
}

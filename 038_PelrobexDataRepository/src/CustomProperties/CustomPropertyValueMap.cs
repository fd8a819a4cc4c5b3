/*
 * Maps CustomPropertyValue to CUSTOMPROPERTYVALUES. The plain id properties own the foreign key
 * columns, and the references to CustomProperty and WebUser reuse those columns for reading only.
 */
using System;


using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.CustomProperties;

public sealed class CustomPropertyValueMap : ClassMap<CustomPropertyValue>
{
    public const string TABLE_NAME = "CUSTOMPROPERTYVALUES";
    public const string FIELD_CUSTOM_PROPERTY_VALUE_ID = "CUSTOMPROPERTYVALUEID";
    private const string FIELD_VALUE = "VALUE";
    private const string FIELD_CUSTOM_PROPERTY_ID = "CUSTOMPROPERTYID";
    private const string FIELD_WEB_USER_ID = "WEBUSERID";
    public const string FIELD_TENANTID = "TENANTID";
    
    private string[] FOREIGN_KEYS;
    private string[] FOREIGN_KEYS_WEBUSER;

    public CustomPropertyValueMap()
    {
        FOREIGN_KEYS = new[] { FIELD_CUSTOM_PROPERTY_ID };
        // The web user key is composite, made of the user id and the tenant id.
        FOREIGN_KEYS_WEBUSER = new[] { FIELD_WEB_USER_ID, FIELD_TENANTID };

        Table(TABLE_NAME);
        Id(x => x.CustomPropertyValueId, FIELD_CUSTOM_PROPERTY_VALUE_ID).Not.Nullable().GeneratedBy.Identity();
        Map(x => x.TenantId, FIELD_TENANTID).Not.Nullable();
        Map(x => x.CustomPropertyId, FIELD_CUSTOM_PROPERTY_ID).Not.Nullable();
        Map(x => x.WebUserId, FIELD_WEB_USER_ID).Not.Nullable();
        // Value may be null and holds at most 1024 characters.
        Map(x => x.Value, FIELD_VALUE).Nullable().Length(1024);

        // Both references share columns with the mapped scalar properties above. They are marked
        // Not.Insert and Not.Update because NHibernate rejects a column written by two properties
        // of one entity.
        References(x => x.CustomProperty).Columns(FOREIGN_KEYS).Not.Insert().Not.Update().Cascade.None();
        // Cascade.None means saving a value never saves the referenced web user or property.
        References(x => x.WebUser).Columns(FOREIGN_KEYS_WEBUSER).Not.Insert().Not.Update().Cascade.None();

    }
}

/*
 * Maps one stored value of a custom property for one web user to CUSTOMPROPERTYVALUES.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public sealed class CustomPropertyValueMap : ClassMap<CustomPropertyValue>
    {
        public const string TABLE_NAME = "CUSTOMPROPERTYVALUES";

        public const string FIELD_CUSTOM_PROPERTY_VALUE_ID = "CUSTOMPROPERTYVALUEID";
        private const string FIELD_VALUE = "VALUE";
        private const string FIELD_CUSTOM_PROPERTY_ID = "CUSTOMPROPERTYID";
        private const string FIELD_WEB_USER_ID = "WEBUSERID";

        public CustomPropertyValueMap()
        {
            Table(TABLE_NAME);
            Id(x => x.CustomPropertyValueId).Column(FIELD_CUSTOM_PROPERTY_VALUE_ID).Not.Nullable().GeneratedBy.Identity();
            Map(x => x.Value).Column(FIELD_VALUE).Nullable().Length(1024);
            // Both references are required and do not cascade, so the property and the web user
            // must already be saved. This reference is the side that writes CUSTOMPROPERTYID for
            // the inverse collection in the property map.
            References(x => x.CustomProperty).Column(FIELD_CUSTOM_PROPERTY_ID).Cascade.None().Not.Nullable();
            References(x => x.WebUser).Column(FIELD_WEB_USER_ID).Cascade.None().Not.Nullable();
        }
    }
}

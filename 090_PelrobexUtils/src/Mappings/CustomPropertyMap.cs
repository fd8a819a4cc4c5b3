/*
 * Maps a custom property to CUSTOMPROPERTIES. Each property belongs to one required property set
 * and owns its values, which load in CUSTOMPROPERTYVALUEID order. Saving or deleting a property
 * cascades to its values but never to its set.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public sealed class CustomPropertyMap : ClassMap<CustomProperty>
    {
        public const string TABLE_NAME = "CUSTOMPROPERTIES";

        public const string FIELD_CUSTOM_PROPERTY_ID = "CUSTOMPROPERTYID";
        private const string FIELD_NAME = "NAME";
        private const string FIELD_CONFIGURATION = "CONFIGURATION";
        private const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";

        public CustomPropertyMap()
        {
            Table(TABLE_NAME);
            Id(x => x.CustomPropertyId).Column(FIELD_CUSTOM_PROPERTY_ID).Not.Nullable().GeneratedBy.Identity();
            Map(x => x.Name).Column(FIELD_NAME).Not.Nullable().Length(128);
            Map(x => x.Configuration).Column(FIELD_CONFIGURATION).Nullable();
            References(x => x.CustomPropertySet).Column(FIELD_CUSTOM_PROPERTY_SET_ID).Cascade.None().Not.Nullable();
            // The collection is Inverse, so the value's own reference writes CUSTOMPROPERTYID. A
            // value added here must point back to this property, and one removed from the bag is
            // deleted as an orphan.
            HasMany(x => x.InternalPropertyValues).Inverse().AsBag().OrderBy("CUSTOMPROPERTYVALUEID").KeyColumn(FIELD_CUSTOM_PROPERTY_ID).Cascade.AllDeleteOrphan().Table("CUSTOMPROPERTYVALUES");
        }
    }
}

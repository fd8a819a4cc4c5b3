/*
 * Maps a named property set to CUSTOMPROPERTYSETS, with a database-generated id and the properties
 * that belong to it. Saving or deleting the set cascades to its properties, and a property removed
 * from the collection is deleted as an orphan.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public sealed class CustomPropertySetMap : ClassMap<CustomPropertySet>
    {
        private const string TABLE_NAME = "CUSTOMPROPERTYSETS";

        private const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";
        private const string FIELD_NAME = "NAME";

        public CustomPropertySetMap()
        {
            Table(TABLE_NAME);
            Id(x => x.CustomPropertySetId).Column(FIELD_CUSTOM_PROPERTY_SET_ID).Not.Nullable().GeneratedBy.Identity();
            Map(x => x.Name).Column(FIELD_NAME).Not.Nullable().Length(64);
            HasMany(x => x.InternalProperties).Inverse().AsBag().KeyColumn(FIELD_CUSTOM_PROPERTY_SET_ID).Cascade.AllDeleteOrphan().Table("CUSTOMPROPERTIES");
        }
    }
}

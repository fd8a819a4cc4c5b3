/*
 * Maps the set entity to the CUSTOMPROPERTYSETS table. It has a database-generated identity id, a
 * required tenant id and a required name of at most 64 characters.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    public sealed class CustomPropertySetMap : ClassMap<Pelrobex.Data.Repository.CustomPropertySets.CustomPropertySet>
    {
        const string TABLE_NAME = "CUSTOMPROPERTYSETS";

        const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";
        const string FIELD_NAME = "NAME";

        public const string FIELD_TENANTID = "TENANTID";

        string[] FOREIGN_KEYS;

        public CustomPropertySetMap()
        {
            FOREIGN_KEYS = new string[]
                {
                    FIELD_CUSTOM_PROPERTY_SET_ID
                };

            this.Table(TABLE_NAME);

            this.Id(x => x.CustomPropertySetId).Column(FIELD_CUSTOM_PROPERTY_SET_ID).Not.Nullable()
                .GeneratedBy.Identity();

            this.Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();
            this.Map(x => x.Name).Column(FIELD_NAME).Not.Nullable().Length(64);

            // Inverse leaves the CUSTOMPROPERTYSETID foreign key in CUSTOMPROPERTIES to the
            // property side. AllDeleteOrphan cascades saves and deletes to the member properties,
            // and deletes any property removed from the list.
            this.HasMany(x => x.InternalProperties).AsBag()
                .KeyColumns.Add(FOREIGN_KEYS).Table("CUSTOMPROPERTIES")
                .Inverse()
                .Cascade
                .AllDeleteOrphan();
        }
    }
}

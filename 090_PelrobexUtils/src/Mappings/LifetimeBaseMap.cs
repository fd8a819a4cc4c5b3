/*
 * Base map for entities that implement ILifetimeBase. A derived map's constructor runs this one
 * first, adding the created, updated and deleted date columns to that map's own table. Only the
 * deleted date may be null.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class LifetimeBaseMap<T> : ClassMap<T> where T : ILifetimeBase
    {
        private const string FIELD_DATE_CREATED = "DATECREATED";
        private const string FIELD_DATE_UPDATED = "DATEUPDATED";
        private const string FIELD_DATE_DELETED = "DATEDELETED";

        protected LifetimeBaseMap()
        {
            Map(l => l.DateCreated).Column(FIELD_DATE_CREATED).Not.Nullable();
            Map(l => l.DateUpdated).Column(FIELD_DATE_UPDATED).Not.Nullable();
            Map(l => l.DateDeleted).Column(FIELD_DATE_DELETED).Nullable();
        }
    }
}

/*
 * Fluent NHibernate property convention that maps properties as NOT NULL. It applies only to
 * properties whose mapping has not already set nullability either way.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.AcceptanceCriteria;
using FluentNHibernate.Conventions.Inspections;
using FluentNHibernate.Conventions.Instances;

namespace Pelrobex.Data.Repository.OM
{
    public class NotNullConvention : IPropertyConvention
    {
        public void Apply(IPropertyInstance instance)
        {
            instance.Not.Nullable();
        }

        public void Accept(IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            criteria
                .Expect(x => x.Nullable, Is.Not.Set);
        }
    }
}

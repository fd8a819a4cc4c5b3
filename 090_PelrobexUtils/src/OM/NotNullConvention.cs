/*
 * Convention that marks mapped properties as not nullable, but only where the mapping has not
 * already stated nullability, so explicit settings are kept.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Inspections;
using FluentNHibernate.Conventions.Instances;

namespace Pelrobex.Utils.OM
{
    public class NotNullConvention : IPropertyConvention
    {
        public void Apply(IPropertyInstance instance)
        {
            instance.Not.Nullable();
        }

        public void Accept(FluentNHibernate.Conventions.AcceptanceCriteria.IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            criteria.Expect(x => x.Nullable, FluentNHibernate.Conventions.AcceptanceCriteria.Is.Not.Set);
        }
    }
}

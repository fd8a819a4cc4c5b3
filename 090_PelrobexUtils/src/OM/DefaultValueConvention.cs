/*
 * Fluent NHibernate property convention that gives mapped string, int and bool columns a database
 * default: strings default to empty, ints and bools to "0".
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Inspections;
using FluentNHibernate.Conventions.Instances;

namespace Pelrobex.Utils.OM
{
    public class DefaultValueConvention : IPropertyConvention
    {
        public void Apply(IPropertyInstance instance)
        {
            if (instance.Type == typeof (string))
                instance.Default(string.Empty);
            else if (instance.Type == typeof (int))
                instance.Default("0");
            else if (instance.Type == typeof (bool))
                instance.Default("0");
        }

        public void Accept(FluentNHibernate.Conventions.AcceptanceCriteria.IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            // Only properties whose mapping sets no default reach Apply, so a mapping's own
            // default is never overwritten.
            criteria.Expect(x => x.Default, FluentNHibernate.Conventions.AcceptanceCriteria.Is.Not.Set);
        }
    }
}

/*
 * Fluent NHibernate property convention that gives a database default to string, int and bool
 * columns whose mapping has no default yet: an empty string literal for strings and 0 for ints and
 * bools.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.AcceptanceCriteria;
using FluentNHibernate.Conventions.Instances;
using FluentNHibernate.Conventions.Inspections;
using NHibernate;

namespace Pelrobex.Data.Repository.OM
{
    public class DefaultValueConvention : IPropertyConvention, IPropertyConventionAcceptance
    {
        public void Apply(IPropertyInstance instance)
        {
            if (instance.Type == typeof(string))
            {
                instance.Default("''");
            }
            else
            {
                if (instance.Type == typeof(int))
                {
                    instance.Default("0");
                }
                else
                {
                    if (instance.Type == typeof(bool))
                    {
                        // A bool default is written as the literal 0, the stored form of false in
                        // a numeric or bit column.
                        instance.Default("0");
                    }
                }
            }
        }

        public void Accept(IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            // Limits the convention to properties with no Default set, so explicit defaults are
            // kept. Other types pass this check, but Apply leaves them unchanged.
            criteria.Expect(x => x.Default, Is.Not.Set);
        }
    }
}

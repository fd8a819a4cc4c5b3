/*
 * Fluent NHibernate convention that maps every enum property, and every nullable enum property,
 * with a custom type equal to the property's own declared type.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.AcceptanceCriteria;
using FluentNHibernate.Conventions.Inspections;

namespace Pelrobex.Utils.OM
{
    public class EnumConvention : IPropertyConvention
    {
        public void Apply(FluentNHibernate.Conventions.Instances.IPropertyInstance instance)
        {
            instance.CustomType(instance.Property.PropertyType);
        }

        public void Accept(IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            // Matches plain enums, or a Nullable<T> whose single generic argument is an enum;
            // nullable non-enum types such as int? are left out.
            criteria.Expect(x => x.Property.PropertyType.IsEnum
                                 ||
                                 (x.Property.PropertyType.IsGenericType &&
                                  x.Property.PropertyType.GetGenericTypeDefinition() ==
                                  typeof (Nullable<>) &&
                                  x.Property.PropertyType.GetGenericArguments()[0].IsEnum));
        }
    }
}

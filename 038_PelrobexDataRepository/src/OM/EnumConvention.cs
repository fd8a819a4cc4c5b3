/*
 * Fluent NHibernate convention that maps enum and nullable-enum properties using the property's
 * own CLR type as the custom type.
 */
using System;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.AcceptanceCriteria;
using FluentNHibernate.Conventions.Inspections;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.OM
{
    public class EnumConvention : IPropertyConvention, IPropertyConventionAcceptance
    {
        public void Apply(FluentNHibernate.Conventions.Instances.IPropertyInstance instance)
        {
            // The property type is passed as-is, so a nullable enum keeps its Nullable<> wrapper
            // as the custom type.
            instance.CustomType(instance.Property.PropertyType);
        }

        public void Accept(IAcceptanceCriteria<IPropertyInspector> criteria)
        {
            // The second branch unwraps Nullable<T> and accepts the property only when T is an
            // enum.
            criteria.Expect(
                x => x.Property.PropertyType.IsEnum ||
                (x.Property.PropertyType.IsGenericType && x.Property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) && x.Property.PropertyType.GetGenericArguments()[0].IsEnum)
            );
        }
    }
}

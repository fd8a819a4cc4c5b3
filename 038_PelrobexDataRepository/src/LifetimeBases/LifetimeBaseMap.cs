/*
 * Shared Fluent NHibernate mapping base that adds created, updated and deleted date columns to any
 * entity implementing ILifetimeBase.
 */
using FluentNHibernate.Mapping;
using System;
using System.Linq.Expressions;

namespace Pelrobex.Data.Repository.LifetimeBases
{
  public class LifetimeBaseMap<T> : ClassMap<T> where T : ILifetimeBase
  {
    private const string FIELD_DATE_CREATED = "DATECREATED";
    private const string FIELD_DATE_UPDATED = "DATEUPDATED";
    private const string FIELD_DATE_DELETED = "DATEDELETED";

    protected LifetimeBaseMap()
    {
      var param = Expression.Parameter(typeof(T), "l");
      // Builds l => (object)((ILifetimeBase)l).DateCreated by hand, reaching the property through
      // the interface getter because T is only known to implement ILifetimeBase. The created and
      // updated dates are not nullable.
      Map(Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(Expression.Convert(param, typeof(ILifetimeBase)), typeof(ILifetimeBase).GetMethod("get_DateCreated")), typeof(object)), param)).Column(FIELD_DATE_CREATED).Not.Nullable();
      param = Expression.Parameter(typeof(T), "l");
      Map(Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(Expression.Convert(param, typeof(ILifetimeBase)), typeof(ILifetimeBase).GetMethod("get_DateUpdated")), typeof(object)), param)).Column(FIELD_DATE_UPDATED).Not.Nullable();
      param = Expression.Parameter(typeof(T), "l");
      // Only the deleted date may be null.
      Map(Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(Expression.Convert(param, typeof(ILifetimeBase)), typeof(ILifetimeBase).GetMethod("get_DateDeleted")), typeof(object)), param)).Column(FIELD_DATE_DELETED).Nullable();
    }
  }
}

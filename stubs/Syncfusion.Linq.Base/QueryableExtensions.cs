// Stand-in for the Syncfusion LINQ helpers: sorting, filtering, paging, aggregates and multi-level grouping
// over a non-generic IQueryable, by property name (or DataRow column name), built as System.Linq
// expression trees and run by the queryable's own provider.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Syncfusion.Linq
{
    public enum FilterType { Equals, NotEquals, LessThan, LessThanOrEquals, GreaterThan, GreaterThanOrEquals, StartsWith, EndsWith, Contains }

    public enum FilterBehavior { StringTyped, Strict }

    /// <summary>One group of a multi-level grouping: its key, items and the subgroups of the next level.</summary>
    public class GroupResult
    {
        public object Key { get; set; }
        public int Count { get; set; }
        public IEnumerable Items { get; set; }
        public IEnumerable<GroupResult> SubGroups { get; set; }
        public override string ToString() => Key + " (" + Count + ")";
    }

    public static class QueryableExtensions
    {
        private static readonly MethodInfo DataRowField = typeof(DataRow).GetMethod("get_Item", new[] { typeof(string) });

        public static ParameterExpression Parameter(this Type type) => Expression.Parameter(type, "x");

        /// <summary>The value of a property (or of a DataRow column) of the parameter.</summary>
        public static Expression PropertyExpression(Expression instance, string propertyName)
        {
            if (typeof(DataRow).IsAssignableFrom(instance.Type))
                return Expression.Call(instance, DataRowField, Expression.Constant(propertyName));
            Expression e = instance;
            foreach (string part in propertyName.Split('.'))
                e = Expression.PropertyOrField(e, part);
            return e;
        }

        private static IQueryable CallOrder(IQueryable source, string method, ParameterExpression p, Expression key)
        {
            LambdaExpression lambda = Expression.Lambda(key, p);
            MethodCallExpression call = Expression.Call(typeof(Queryable), method, new[] { source.ElementType, key.Type }, source.Expression, Expression.Quote(lambda));
            return source.Provider.CreateQuery(call);
        }

        private static IQueryable Order(IQueryable source, string method, string propertyName, Type sourceType)
        {
            ParameterExpression p = (sourceType ?? source.ElementType).Parameter();
            return CallOrder(source, method, p, PropertyExpression(p, propertyName));
        }

        public static IQueryable OrderBy(this IQueryable source, string propertyName) => Order(source, "OrderBy", propertyName, null);
        public static IQueryable OrderByDescending(this IQueryable source, string propertyName) => Order(source, "OrderByDescending", propertyName, null);
        public static IQueryable ThenBy(this IQueryable source, string propertyName) => Order(source, "ThenBy", propertyName, null);
        public static IQueryable ThenByDescending(this IQueryable source, string propertyName) => Order(source, "ThenByDescending", propertyName, null);
        public static IQueryable OrderBy(IQueryable source, string propertyName, Type sourceType) => Order(source, "OrderBy", propertyName, sourceType);
        public static IQueryable OrderByDescending(IQueryable source, string propertyName, Type sourceType) => Order(source, "OrderByDescending", propertyName, sourceType);
        public static IQueryable ThenBy(IQueryable source, string propertyName, Type sourceType) => Order(source, "ThenBy", propertyName, sourceType);
        public static IQueryable ThenByDescending(IQueryable source, string propertyName, Type sourceType) => Order(source, "ThenByDescending", propertyName, sourceType);
        public static IQueryable OrderBy(this IQueryable source, ParameterExpression p, Expression key) => CallOrder(source, "OrderBy", p, key);
        public static IQueryable OrderByDescending(this IQueryable source, ParameterExpression p, Expression key) => CallOrder(source, "OrderByDescending", p, key);
        public static IQueryable ThenBy(this IQueryable source, ParameterExpression p, Expression key) => CallOrder(source, "ThenBy", p, key);
        public static IQueryable ThenByDescending(this IQueryable source, ParameterExpression p, Expression key) => CallOrder(source, "ThenByDescending", p, key);

        private static IQueryable Page(IQueryable source, string method, int count)
            => source.Provider.CreateQuery(Expression.Call(typeof(Queryable), method, new[] { source.ElementType }, source.Expression, Expression.Constant(count)));

        public static IQueryable Skip(this IQueryable source, int count) => Page(source, "Skip", count);
        public static IQueryable Take(this IQueryable source, int count) => Page(source, "Take", count);
        public static IQueryable Skip(IQueryable source, int count, Type sourceType) => Page(source, "Skip", count);
        public static IQueryable Take(IQueryable source, int count, Type sourceType) => Page(source, "Take", count);

        public static int Count(this IQueryable source)
            => (int)source.Provider.Execute(Expression.Call(typeof(Queryable), "Count", new[] { source.ElementType }, source.Expression));

        private static object Aggregate(IQueryable source, string method, string propertyName)
        {
            ParameterExpression p = source.ElementType.Parameter();
            Expression value = PropertyExpression(p, propertyName);
            if (value.Type == typeof(object))
                value = Expression.Convert(value, typeof(double));
            if ((method == "Sum" || method == "Average") && !IsSummable(value.Type))
                value = Expression.Convert(value, typeof(double));
            LambdaExpression lambda = Expression.Lambda(value, p);
            Type[] args = method == "Sum" || method == "Average" ? new[] { source.ElementType } : new[] { source.ElementType, value.Type };
            return source.Provider.Execute(Expression.Call(typeof(Queryable), method, args, source.Expression, Expression.Quote(lambda)));
        }

        private static bool IsSummable(Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            return u == typeof(int) || u == typeof(long) || u == typeof(double) || u == typeof(float) || u == typeof(decimal);
        }

        public static object Sum(this IQueryable source, string propertyName) => Aggregate(source, "Sum", propertyName);
        public static object Average(this IQueryable source, string propertyName) => Aggregate(source, "Average", propertyName);
        public static object Min(this IQueryable source, string propertyName) => Aggregate(source, "Min", propertyName);
        public static object Max(this IQueryable source, string propertyName) => Aggregate(source, "Max", propertyName);

        /// <summary>A comparison of a property with a value; for strings the case may be ignored.</summary>
        public static Expression Predicate(this IQueryable source, ParameterExpression p, string propertyName, object value, FilterType filterType, bool isCaseSensitive, Type sourceType)
        {
            Expression member = PropertyExpression(p, propertyName);
            Type type = member.Type;
            if (value is DBNull)
                value = null;
            if (value != null && type != typeof(object) && !type.IsInstanceOfType(value))
            {
                Type target = Nullable.GetUnderlyingType(type) ?? type;
                TypeConverter tc = TypeDescriptor.GetConverter(target);
                value = value is string s && tc.CanConvertFrom(typeof(string)) ? tc.ConvertFromInvariantString(s) : Convert.ChangeType(value, target);
            }
            if (type == typeof(string) || filterType >= FilterType.StartsWith)
            {
                Expression text = type == typeof(string) ? member : Expression.Call(member, "ToString", null);
                text = Expression.Coalesce(text, Expression.Constant(string.Empty));
                string v = Convert.ToString(value) ?? string.Empty;
                if (!isCaseSensitive)
                {
                    text = Expression.Call(text, "ToLower", null);
                    v = v.ToLower();
                }
                Expression cv = Expression.Constant(v);
                switch (filterType)
                {
                    case FilterType.StartsWith: return Expression.Call(text, "StartsWith", null, cv);
                    case FilterType.EndsWith: return Expression.Call(text, "EndsWith", null, cv);
                    case FilterType.Contains: return Expression.Call(text, "Contains", null, cv);
                    case FilterType.NotEquals: return Expression.NotEqual(text, cv);
                    case FilterType.Equals: return Expression.Equal(text, cv);
                    default:
                        Expression cmp = Expression.Call(typeof(string), "Compare", null, text, cv);
                        return Compare(filterType, cmp, Expression.Constant(0));
                }
            }
            Expression constant = Expression.Constant(value, type);
            if (member.Type == typeof(object))
                return filterType == FilterType.NotEquals ? Expression.Not(Expression.Call(typeof(object), "Equals", null, member, Expression.Convert(constant, typeof(object))))
                    : (Expression)Expression.Call(typeof(object), "Equals", null, member, Expression.Convert(constant, typeof(object)));
            return Compare(filterType, member, constant);
        }

        private static Expression Compare(FilterType filterType, Expression left, Expression right)
        {
            switch (filterType)
            {
                case FilterType.NotEquals: return Expression.NotEqual(left, right);
                case FilterType.LessThan: return Expression.LessThan(left, right);
                case FilterType.LessThanOrEquals: return Expression.LessThanOrEqual(left, right);
                case FilterType.GreaterThan: return Expression.GreaterThan(left, right);
                case FilterType.GreaterThanOrEquals: return Expression.GreaterThanOrEqual(left, right);
                default: return Expression.Equal(left, right);
            }
        }

        public static Expression AndPredicate(this Expression left, Expression right) => left == null ? right : right == null ? left : Expression.AndAlso(left, right);
        public static Expression AndPredicate(this Expression left, Expression right, Type sourceType) => left.AndPredicate(right);
        public static Expression OrPredicate(this Expression left, Expression right) => left == null ? right : right == null ? left : Expression.OrElse(left, right);
        public static Expression OrPredicate(this Expression left, Expression right, Type sourceType) => left.OrPredicate(right);

        public static IQueryable Where(this IQueryable source, ParameterExpression p, Expression predicate)
        {
            LambdaExpression lambda = Expression.Lambda(predicate, p);
            return source.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { source.ElementType }, source.Expression, Expression.Quote(lambda)));
        }

        public static IQueryable Where(this IQueryable source, string propertyName, object value, FilterType filterType)
            => Where(source, propertyName, value, filterType, false, source.ElementType);

        public static IQueryable Where(IQueryable source, string propertyName, object value, FilterType filterType, bool isCaseSensitive, Type sourceType)
        {
            ParameterExpression p = source.ElementType.Parameter();
            return source.Where(p, source.Predicate(p, propertyName, value, filterType, isCaseSensitive, sourceType));
        }

        /// <summary>Groups items by the first property, then each group by the next, and so on.</summary>
        public static IEnumerable<GroupResult> GroupByMany(this IEnumerable source, params string[] propertyNames)
        {
            var items = source.Cast<object>().ToList();
            if (propertyNames == null || propertyNames.Length == 0)
                return Enumerable.Empty<GroupResult>();
            string first = propertyNames[0];
            string[] rest = propertyNames.Skip(1).ToArray();
            return items.GroupBy(i => ValueOf(i, first)).Select(g => new GroupResult
            {
                Key = g.Key,
                Count = g.Count(),
                Items = g.ToList(),
                SubGroups = rest.Length > 0 ? g.GroupByMany(rest) : null
            }).ToList();
        }

        public static IEnumerable<GroupResult> GroupByMany(this DataTable table, params string[] propertyNames) => table.Rows.GroupByMany(propertyNames);

        private static object ValueOf(object item, string name)
        {
            if (item is DataRow row)
                return row[name];
            if (item is DataRowView view)
                return view[name];
            return TypeDescriptor.GetProperties(item).Find(name, true)?.GetValue(item);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        public static void ForEach<T>(this IEnumerable source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        public static void ForEach(this IEnumerable source, Action<object> action)
        {
            foreach (object item in source)
                action(item);
        }

        /// <summary>Runs the action for each item with its index.</summary>
        public static void IterateIndex<T>(this IEnumerable<T> source, Action<int, T> action)
        {
            int i = 0;
            foreach (T item in source)
                action(i++, item);
        }
    }
}

/*
 * Turns a lookup id, an optional LookupEntryFilter tree and a row limit into an NHibernate
 * ICriteria over LookupEntry. Build restricts to the lookup id, adds the translated filter,
 * projects every column from LookupEntryColumns and applies the limit only when it is positive.
 * BuildCriterion dispatches on the filter's runtime type and recurses through groups. Every column
 * name goes through ResolveProperty, so an unknown name throws ArgumentException before any query
 * is built.
 */
using System;
using NHibernate.Criterion;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupEntryQueryCriteriaBuilder
    {
        private const string LOOKUP_ID_PROPERTY = "LookupId";

        public static NHibernate.ICriteria Build(HibernateRepository repository, string lookupId, LookupEntryFilter? filter, int maxResults)
        {
            var criteria = repository.CreateCriteria<LookupEntry>();

            // Criteria added with Add are ANDed together, so the filter can only narrow the rows
            // within this lookup id.
            criteria.Add(Restrictions.Eq(LOOKUP_ID_PROPERTY, lookupId));

            if (filter != null)
            {
                criteria.Add(BuildCriterion(filter));
            }

            criteria.SetProjection(BuildProjection());

            // Zero or a negative value leaves the query unlimited; for example 50 caps the list at
            // 50 rows.
            if (maxResults > 0)
            {
                criteria.SetMaxResults(maxResults);
            }

            return criteria;
        }

        private static IProjection BuildProjection()
        {
            var projections = Projections.ProjectionList();

            foreach (var column in LookupEntryColumns.All)
            {
                // Each property is aliased with its column name, in LookupEntryColumns.All order,
                // which fixes where each value sits in the returned object[] rows.
                projections.Add(Projections.Property(column.PropertyName), column.ColumnName);
            }

            return projections;
        }

        private static ICriterion BuildCriterion(LookupEntryFilter filter)
        {
            switch (filter)
            {
                case LookupEntryFilterGroup group:
                    return BuildGroupCriterion(group);
                case LookupEntryFilterComparison comparison:
                    return BuildComparisonCriterion(comparison);
                case LookupEntryFilterNull nullTest:
                    return BuildNullCriterion(nullTest);
                case LookupEntryFilterIn inTest:
                    return BuildInCriterion(inTest);
                default:
                    // Any filter subclass not matched above fails here with NotSupportedException.
                    throw new NotSupportedException("Lookup filter [" + filter.GetType().Name + "] is not supported.");
            }
        }

        private static ICriterion BuildGroupCriterion(LookupEntryFilterGroup group)
        {
            // An empty group is rejected instead of becoming an empty junction.
            if (group.Operands.Count == 0)
            {
                throw new ArgumentException("A lookup filter group must contain at least one operand.");
            }

            // A single operand is returned unwrapped, so the group's logical operator has no
            // effect in that case.
            if (group.Operands.Count == 1)
            {
                return BuildCriterion(group.Operands[0]);
            }

            // Any operator other than And produces an OR; for example an Or group over A, B and C
            // becomes (A or B or C).
            Junction junction = group.LogicalOperator != LookupEntryFilterLogicalOperator.And
                ? Restrictions.Disjunction()
                : Restrictions.Conjunction();

            foreach (var operand in group.Operands)
            {
                junction.Add(BuildCriterion(operand));
            }

            return junction;
        }

        private static ICriterion BuildComparisonCriterion(LookupEntryFilterComparison comparison)
        {
            var property = ResolveProperty(comparison.ColumnName);

            switch (comparison.ComparisonOperator)
            {
                case LookupEntryFilterComparisonOperator.Equal:
                    return Restrictions.Eq(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.NotEqual:
                    // In SQL, NOT (column = value) is not true when the column is NULL, so the IS
                    // NULL branch keeps NULL rows among the not-equal matches.
                    return Restrictions.Or(Restrictions.IsNull(property), Restrictions.Not(Restrictions.Eq(property, comparison.Value)));
                case LookupEntryFilterComparisonOperator.LessThan:
                    return Restrictions.Lt(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.LessThanOrEqual:
                    return Restrictions.Le(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.GreaterThan:
                    return Restrictions.Gt(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.GreaterThanOrEqual:
                    return Restrictions.Ge(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.Like:
                    // The value is used as the pattern as given, so wildcards such as % must
                    // already be in the caller's value.
                    return Restrictions.Like(property, comparison.Value);
                case LookupEntryFilterComparisonOperator.NotLike:
                    // Unlike NotEqual, this has no IS NULL branch, so rows whose column is NULL do
                    // not match.
                    return Restrictions.Not(Restrictions.Like(property, comparison.Value));
                default:
                    throw new NotSupportedException("Lookup filter operator [" + comparison.ComparisonOperator + "] is not supported.");
            }
        }

        private static ICriterion BuildNullCriterion(LookupEntryFilterNull nullTest)
        {
            var property = ResolveProperty(nullTest.ColumnName);

            return nullTest.IsNull ? Restrictions.IsNull(property) : Restrictions.IsNotNull(property);
        }

        private static ICriterion BuildInCriterion(LookupEntryFilterIn inTest)
        {
            var property = ResolveProperty(inTest.ColumnName);

            if (inTest.Values.Count == 0)
            {
                throw new ArgumentException("A lookup filter in list must contain at least one value.");
            }

            // The strings are copied into an object[] to match the value array that
            // Restrictions.In takes.
            var values = new object[inTest.Values.Count];

            for (var i = 0; i < values.Length; i++)
            {
                values[i] = inTest.Values[i];
            }

            return Restrictions.In(property, values);
        }

        private static string ResolveProperty(string? columnName)
        {
            if (!LookupEntryColumns.TryGetByColumnName(columnName, out var column))
            {
                throw new ArgumentException("[" + columnName + "] is not a lookup column.");
            }

            // The null-forgiving operator is sound because TryGetByColumnName always sets column
            // when it returns true.
            return column!.PropertyName;
        }
    }
}

/*
 * Builds an NHibernate criteria query over LookupKey rows of one lookup, with one restriction per
 * query parameter. A parameter's 1-based position in the list picks the Key{n} columns it tests.
 * Simple and Selection parameters test equality with Key{n}Min, Range tests Min < value ≤ Max, and
 * MultiKey joins through Key{n}MultiKey to its InternalValues. Columns are cast according to the
 * parameter's field type, and values are bound as dates or as text.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Type;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyQueryCriteriaBuilder
    {
        private const string _lookupIdProperty = "LookupId";
        private const string _lookupMultiKeyValueProperty = "LookupValue";

        public static ICriteria Build(HibernateRepository repository, string lookupId,
            List<LookupKeyQueryParameter> parameters)
        {
            var criteria = repository.CreateCriteria<LookupKey>();
            criteria.Add(Restrictions.Eq(_lookupIdProperty, lookupId));

            // Pre-incremented, so the first parameter maps to Key1 and the sixth to Key6; the
            // order of the list therefore decides which columns each value is tested against.
            var parameterCount = 0;
            foreach (var parameter in parameters)
                AddCriteria(criteria, parameter, ++parameterCount);
            return criteria;
        }

        private static void AddCriteria(ICriteria criteria, LookupKeyQueryParameter parameter, int parameterNumber)
        {
            // The switch has no default, so a parameter with any other key type adds no
            // restriction but still uses up its slot number.
            switch (parameter.LookupKeyType)
            {
                case LookupKeyType.Simple:
                case LookupKeyType.Selection:
                    AddSimpleCriterion(criteria, parameter, parameterNumber);
                    break;
                case LookupKeyType.Range:
                    CreateRangeCriterion(criteria, parameter, parameterNumber);
                    break;
                case LookupKeyType.MultiKey:
                    CreateMultikeyCriterion(criteria, parameter, parameterNumber);
                    break;
            }
        }

        private static void AddSimpleCriterion(ICriteria criteria, LookupKeyQueryParameter parameter,
            int parameterNumber)
        {
            // Only the Min column is compared; Max is ignored for Simple and Selection keys.
            criteria.Add(Restrictions.Eq(
                CreateProjection(parameter.LookupKeyValueType, $"Key{parameterNumber}Min"),
                QueryValue(parameter)));
        }

        private static void CreateRangeCriterion(ICriteria criteria, LookupKeyQueryParameter parameter,
            int parameterNumber)
        {
            // The lower bound is exclusive and the upper inclusive. With Min 10 and Max 20, the
            // value 10 fails while 15 and 20 match. Text projections compare as text, so "9" sorts
            // after "10".
            criteria.Add(Restrictions.And(Restrictions.Lt(
                    CreateProjection(parameter.LookupKeyValueType, $"Key{parameterNumber}Min"),
                    QueryValue(parameter)),
                Restrictions.Ge(
                    CreateProjection(parameter.LookupKeyValueType, $"Key{parameterNumber}Max"),
                    QueryValue(parameter))));
        }

        private static void CreateMultikeyCriterion(ICriteria criteria, LookupKeyQueryParameter parameter,
            int parameterNumber)
        {
            // SetMaxResults acts on the root criteria, so it caps the whole query: 2 rows for
            // Exact, 1 otherwise. If several MultiKey parameters are present, the last one's limit
            // applies.
            var maxResults = parameter.MatchType == LookupKeyMatchType.Exact ? 2 : 1;
            var valuesToMatch = CreateProjection(parameter.LookupKeyValueType, _lookupMultiKeyValueProperty);
            var matchCriterion = CreateMatchValueCriterionForMultiKey(valuesToMatch, parameter);
            var valuesCriteria = criteria.SetMaxResults(maxResults)
                .CreateCriteria($"Key{parameterNumber}MultiKey")
                .CreateCriteria("InternalValues")
                .Add(matchCriterion);
            // Longest stored value first, then alphabetical. With stored "AB" and "ABC" and input
            // "ABCD" matched from the start, both match, and "ABC" is the single row kept.
            if (parameter.MatchType != LookupKeyMatchType.Exact)
                valuesCriteria.AddOrder(Order.Desc(
                        Projections.SqlFunction("length", NHibernateUtil.Int32, valuesToMatch)))
                    .AddOrder(Order.Asc(valuesToMatch));
        }

        private static ICriterion CreateMatchValueCriterionForMultiKey(IProjection projection,
            LookupKeyQueryParameter parameter)
        {
            // Exact compares the stored value with the input's text form.
            if (parameter.MatchType == LookupKeyMatchType.Exact)
                return Restrictions.Eq(projection, parameter.Value.ToString());

            string sqlFormula;
            switch (parameter.MatchType)
            {
                case LookupKeyMatchType.MatchValueFromStart:
                    // The input is the bound parameter and the stored column forms the pattern, so
                    // this tests whether the input starts with the stored value. For example,
                    // "ABX" like "AB%" is true for stored "AB".
                    sqlFormula = "? like Cast({alias}.LOOKUPKEYVALUE as nvarchar(60)) + '%'";
                    break;
                case LookupKeyMatchType.MatchValueFromEnd:
                    // True when the input ends with the stored value.
                    sqlFormula = "? like '%' + Cast({alias}.LOOKUPKEYVALUE as nvarchar(60))";
                    break;
                case LookupKeyMatchType.ContainsValueFromStart:
                    // True when the stored value appears anywhere in the input.
                    sqlFormula = "? like '%' + Cast({alias}.LOOKUPKEYVALUE as nvarchar(60)) + '%'";
                    break;
                default:
                    // Exact returned earlier, so any other match type reaches this throw.
                    throw new InvalidOperationException();
            }
            // NHibernate replaces {alias} with the SQL alias of the InternalValues criteria. The
            // fragment uses SQL Server style nvarchar casts and + concatenation.
            return Expression.Sql(sqlFormula, parameter.Value.ToString(), NHibernateUtil.String);
        }

        private static IProjection CreateProjection(IntManFieldTypeEnum fieldType, string parameterName)
        {
            // eLongInt and eDecimal both cast to Decimal and eDate casts to Date. Any other field
            // type becomes a string of length 60, matching the nvarchar(60) casts above.
            NullableType projectionType;
            switch (fieldType)
            {
                case IntManFieldTypeEnum.eLongInt:
                    projectionType = NHibernateUtil.Decimal;
                    break;
                case IntManFieldTypeEnum.eDecimal:
                    projectionType = NHibernateUtil.Decimal;
                    break;
                case IntManFieldTypeEnum.eDate:
                    projectionType = NHibernateUtil.Date;
                    break;
                default:
                    projectionType = NHibernate.Type.TypeFactory.GetStringType(60);
                    break;
            }

            return Projections.Cast(projectionType, Projections.Property(parameterName));
        }

        /// <summary>
        /// A date key is compared against its date projection, so its value is bound as a date, not as text.
        /// </summary>
        private static object QueryValue(LookupKeyQueryParameter parameter)
        {
            // Convert.ToDateTime throws if the value cannot be read as a date. Every other type,
            // numbers included, is bound as the value's string form.
            return parameter.LookupKeyValueType == IntManFieldTypeEnum.eDate
                ? Convert.ToDateTime(parameter.Value.Value)
                : parameter.Value.ToString();
        }

        /// <summary>
        /// For eLongInt the value passes through Convert.ToInt32, which rounds halves to even (2.5
        /// gives "2", 3.5 gives "4") and throws OverflowException outside the Int32 range.
        /// </summary>
        private static string CastValue(IntManFieldTypeEnum fieldType, VariantObject value)
        {
            return fieldType == IntManFieldTypeEnum.eLongInt
                ? Convert.ToInt32(value.Value).ToString()
                : value.ToString();
        }
    }
}

/*
 * Filters JSON tokens by comparing a value reached along a node path against a configured literal.
 * Get picks the first matching array element, or returns a non-array token when it matches.
 * GetToken resolves Path through JSONParser to a property and dispatches on Operator, and AreEqual
 * then chooses a comparison by ValueType. The two enums give the operator and the literal's type.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Pelrobex.Utils.Xml.JPath
{
    public enum PredicateOperator
    {
        Equals,
        NotEquals,
        Undefined
    }

    public enum JPathValueType
    {
        Boolean,
        String,
        Decimal,
        Null
    }

    public class EqualityPredicate : IPredicate
    {
        public object Value { get; set; }

        public JPathValueType ValueType { get; set; }

        public List<JSONNodeDefinition> Path { get; set; } = new List<JSONNodeDefinition>();

        public PredicateOperator Operator { get; set; }

        public JToken Get(JToken token)
        {
            if (token is JArray)
                return (token as JArray).FirstOrDefault(tkn => GetToken(tkn));
            else
                return GetToken(token) ? token : null;
        }

        private bool GetToken(JToken token)
        {
            // Only objects can hold the property Path names, so scalar values and arrays nested
            // inside an array never match.
            JObject parent = token as JObject;
            if (parent == null) { return false; }

            JProperty result = JSONParser.GetToken(token as JContainer, Path) as JProperty;

            if (result == null) { return false; }

            // jValue is null when the property holds an object or array. The Boolean, Decimal and
            // String comparisons then fail, so NotEquals reports a match.
            JValue jValue = result.Value as JValue;

            switch (Operator)
            {
                // Undefined, or any other operator, never matches.
                default:
                    return false;
                case PredicateOperator.Equals:
                    return AreEqual(jValue);
                case PredicateOperator.NotEquals:
                    return !AreEqual(jValue);
            }
        }

        private bool AreEqual(object compareTo)
        {
            switch (ValueType)
            {
                case JPathValueType.Boolean:
                    return AreEqual<bool>(Value, compareTo);
                case JPathValueType.Decimal:
                    return AreEqual<decimal>(Value, compareTo);
                case JPathValueType.String:
                    return AreEqualString(Value, compareTo);
                case JPathValueType.Null:
                    // Matches a JSON null, and also a property whose value is not a JValue, since
                    // jValue is null there.
                    return (compareTo as JValue)?.Value == null;
                default:
                    return false;
            }
        }

        private bool AreEqual<T>(object left, object right)
        {
            // A null on either side is never equal, even when both are null. Both sides are
            // converted to T before object.Equals, so equality is decided on the converted values
            // rather than the raw objects.
            if (left == null || right == null) { return false; }

            return object.Equals(Converter.ConvertTo<T>(left), Converter.ConvertTo<T>(right));
        }

        private bool AreEqualString(object left, object right)
        {
            if (left == null || right == null) { return false; }
            // Compares the text forms with ordinal, case-sensitive string equality.
            return left.ToString() == right.ToString();
        }
    }
}

/*
 * Selects an array element by a 1-based position, so Value 1 returns arr[0], and Value 0, a
 * negative value or 3 on a two-element array counts as out of range.
 */
using Newtonsoft.Json.Linq;

namespace Pelrobex.Utils.Xml.JPath
{
    public class PredicateArrayIndex : IPredicate
    {
        public PredicateArrayIndex(long val)
        {
            Value = val;
        }

        public long Value { get; private set; }

        public JToken Get(JToken token)
        {
            JArray arr = token as JArray;

            // Non-array input throws ArgumentException.
            ExceptionExtensions.Check<System.ArgumentException>(arr != null, XmlRsrc.JPATH_PRED_IDX_ARG);

            if (Value <= 0 || arr.Count < Value)
                return false; // intentionally unexpected type, need to know value was returned

            return arr[(int)Value - 1];
        }
    }
}

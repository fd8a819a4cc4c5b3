/*
 * Implements VBScript's operators over boxed .NET values. Most public operators first unwrap each
 * operand with ValueOf and return Null (DBNull) when an operand is Null, before any type-specific
 * work. Arithmetic passes the operands through NUM, picks the wider NumericKind of the two and
 * computes in decimal, float, double or checked long; integer overflow moves up to Double, and
 * Currency overflow raises VBScriptOverflowException. Comparison operators share Compare, whose
 * null result means Null. Logical operators share ToLogical, and Bitwise chooses the result's
 * width.
 */
using System;
using System.Globalization;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations
{
    /// <summary>
    /// The runtime that translated VBScript calls: operators with VBScript's Variant rules here, the
    /// built-in functions in the other part of the class.
    /// </summary>
    public partial class DefaultRuntimeFunctionalityProvider : VBScriptEsqueValueRetriever, IProvideVBScriptCompatFunctionalityToIndividualRequests
    {
        /// <summary>
        /// Numeric subtypes in the order VBScript widens them; Currency is a .NET decimal.
        /// </summary>
        private enum NumericKind
        {
            /// <summary>
            /// The declaration order matters: Widest returns the larger value, Fit tests kind &lt;=
            /// Integer, and IntegerArithmetic turns anything after LongLong into Long, so
            /// reordering these members changes results.
            /// </summary>
            Byte,
            Integer,
            Long,
            LongLong,
            Single,
            Double,
            Currency
        }

        /// <summary>
        /// Static, so every provider instance returns the same ErrObject, and error state set
        /// through one instance is seen through all of them.
        /// </summary>
        private static readonly ErrObject _err = new ErrObject();

        public ErrObject ERR
        {
            get { return _err; }
        }

        public object ADD(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            // Null is checked first, so Null + "a" is Null rather than a string.
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            // "+" joins two strings, and a string with Empty stays a string.
            if ((l is string || l == null) && (r is string || r == null) && (l != null || r != null))
                return (string)l + (string)r;
            // A string and a number skip the join above and reach Arithmetic, as does Empty +
            // Empty, because the join needs at least one real string.
            if (l is DateTime || r is DateTime)
                return FromSerial(ToDouble(l) + ToDouble(r));
            return Arithmetic(l, r, '+');
        }

        public object SUBT(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            // Two dates give their difference in days as a plain double, not a date; a date and a
            // number give a date through FromSerial.
            if (l is DateTime && r is DateTime)
                return ToDouble(l) - ToDouble(r);
            if (l is DateTime || r is DateTime)
                return FromSerial(ToDouble(l) - ToDouble(r));
            return Arithmetic(l, r, '-');
        }

        public object MULT(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            return Arithmetic(l, r, '*');
        }

        public object DIV(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            // Always computed in double, so 6 / 3 returns the double 2 and not an integer; 0 / 0
            // raises overflow, while any other dividend over 0 raises division by zero.
            double dividend = ToDouble(l), divisor = ToDouble(r);
            if (divisor == 0)
            {
                if (dividend == 0)
                    throw new VBScriptOverflowException();
                throw new DivisionByZeroException();
            }
            return dividend / divisor;
        }

        public object INTDIV(object l, object r)
        {
            // Both operands are rounded to long with banker's rounding first: 7.5 \ 2 becomes 8 \
            // 2 = 4, returned as a Long because Double narrows to Long.
            return IntegerArithmetic(l, r, '\\');
        }

        public object MOD(object l, object r)
        {
            // Uses C#'s %, which keeps the dividend's sign: -7 Mod 2 is -1.
            return IntegerArithmetic(l, r, '%');
        }

        public object POW(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            // The result is always a double, whatever the operand types.
            return Math.Pow(ToDouble(l), ToDouble(r));
        }

        public object NEG(object o)
        {
            o = ValueOf(o);
            if (o is DBNull)
                return DBNull.Value;
            if (o is DateTime)
                return FromSerial(-ToDouble(o));
            // Computed as 0 - o with a short zero, so Widest makes the result at least Integer;
            // negating the Integer -32768 gives 32768, which Fit returns as an int.
            return Arithmetic((short)0, o, '-');
        }

        public object CONCAT(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            // Null comes back only when both sides are Null; a single Null counts as an empty
            // string, so "a" & Null is "a".
            if (l is DBNull && r is DBNull)
                return DBNull.Value;
            return (l is DBNull ? string.Empty : STR(l)) + (r is DBNull ? string.Empty : STR(r));
        }

        public object EQ(object l, object r)
        {
            // Compare returns null when either side is Null, and this and the five comparison
            // operators below turn that null into a Null result instead of a Boolean.
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison == 0;
        }

        public object NOTEQ(object l, object r)
        {
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison != 0;
        }

        public object LT(object l, object r)
        {
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison < 0;
        }

        public object GT(object l, object r)
        {
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison > 0;
        }

        public object LTE(object l, object r)
        {
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison <= 0;
        }

        public object GTE(object l, object r)
        {
            int? comparison = Compare(l, r);
            return comparison == null ? (object)DBNull.Value : comparison >= 0;
        }

        public object IS(object l, object r)
        {
            // Each operand must be Nothing, null or an object reference; a plain value that is not
            // an array raises ObjectRequiredException before any identity test.
            if ((l != null && l != VBScriptConstants.Nothing && IsPlainValue(l) && !(l is Array))
                || (r != null && r != VBScriptConstants.Nothing && IsPlainValue(r) && !(r is Array)))
                throw new ObjectRequiredException();
            bool leftNothing = l == null || l == VBScriptConstants.Nothing;
            bool rightNothing = r == null || r == VBScriptConstants.Nothing;
            if (leftNothing || rightNothing)
                return leftNothing && rightNothing;
            // Two non-Nothing operands are equal only when they are the same instance.
            return ReferenceEquals(l, r);
        }

        public object AND(object l, object r)
        {
            object left = ToLogical(l), right = ToLogical(r);
            if (left is DBNull || right is DBNull)
            {
                // Null And False is False (Null And 0 is 0); otherwise the result is unknown.
                object other = left is DBNull ? right : left;
                // A number stands in for False only when it is 0: Null And 0 gives 0, while Null
                // And 5 gives Null.
                return other is DBNull || IsTrue(other, true) ? (object)DBNull.Value : other;
            }
            if (left is bool && right is bool)
                return (bool)left && (bool)right;
            // Mixed or numeric operands go bitwise with True as -1: True And 6 is -1 & 6 = 6, and
            // Bitwise picks the result's width.
            return Bitwise(left, right, ToLong(left) & ToLong(right));
        }

        public object OR(object l, object r)
        {
            object left = ToLogical(l), right = ToLogical(r);
            if (left is DBNull || right is DBNull)
            {
                // Null Or True is True; otherwise the result is unknown.
                object other = left is DBNull ? right : left;
                // Only a Boolean True decides the result; any number, even -1, gives Null.
                return other is bool && (bool)other ? (object)true : DBNull.Value;
            }
            if (left is bool && right is bool)
                return (bool)left || (bool)right;
            return Bitwise(left, right, ToLong(left) | ToLong(right));
        }

        public object XOR(object l, object r)
        {
            object left = ToLogical(l), right = ToLogical(r);
            if (left is DBNull || right is DBNull)
                return DBNull.Value;
            if (left is bool && right is bool)
                return (bool)left ^ (bool)right;
            return Bitwise(left, right, ToLong(left) ^ ToLong(right));
        }

        public object NOT(object o)
        {
            object value = ToLogical(o);
            if (value is DBNull)
                return DBNull.Value;
            if (value is bool)
                return !(bool)value;
            // A Byte stays a Byte: Not 0 gives 255, where the long path would give -1.
            if (value is byte)
                return (byte)~(byte)value;
            return Bitwise(value, value, ~ToLong(value));
        }

        public object EQV(object l, object r)
        {
            object left = ToLogical(l), right = ToLogical(r);
            if (left is DBNull || right is DBNull)
                return DBNull.Value;
            if (left is bool && right is bool)
                return (bool)left == (bool)right;
            // Numeric Eqv is the complement of Xor: 5 Eqv 3 is ~(5 ^ 3) = ~6 = -7.
            return Bitwise(left, right, ~(ToLong(left) ^ ToLong(right)));
        }

        public object IMP(object l, object r)
        {
            object left = ToLogical(l), right = ToLogical(r);
            // Null Imp x is True only when x is True or exactly -1 (Null Imp 1 is Null); x Imp
            // Null is Null when x is True or any non-zero number, else True.
            if (left is DBNull)
                return IsTrue(right, false) ? (object)true : DBNull.Value;
            if (right is DBNull)
                return IsTrue(left, true) ? (object)DBNull.Value : true;
            if (left is bool && right is bool)
                return !(bool)left || (bool)right;
            return Bitwise(left, right, ~ToLong(left) | ToLong(right));
        }

        /// <summary>
        /// Compares two values: null when either is Null; two strings by their characters; a
        /// number and a string numerically when the string reads as a number, else the string is
        /// the greater; otherwise numerically, with Empty as 0 or "".
        /// </summary>
        private int? Compare(object l, object r)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return null;
            // Two Empty values are equal; a single Empty is handled below as "" beside a string
            // and as a number otherwise.
            if (l == null && r == null)
                return 0;
            if (l is string || r is string)
            {
                if ((l is string || l == null) && (r is string || r == null))
                    return Math.Sign(string.CompareOrdinal((string)l ?? string.Empty, (string)r ?? string.Empty));
                bool stringOnLeft = l is string;
                string text = (string)(stringOnLeft ? l : r);
                object other = stringOnLeft ? r : l;
                double parsed;
                // Beside a date, the string is first tried as a date and compared by its OLE
                // Automation serial number.
                if (other is DateTime && TryParseDate(text, out DateTime date))
                    parsed = date.ToOADate();
                else if (!TryParseNumber(text, out parsed))
                    return stringOnLeft ? 1 : -1;
                int comparison = ToDouble(other).CompareTo(parsed);
                // The comparison was made as number against text, so it is negated when the string
                // was the left operand: "10" vs 9 gives 9.CompareTo(10) = -1, negated to 1, so
                // "10" > 9.
                return stringOnLeft ? -comparison : comparison;
            }
            // Anything else, such as an array or object, cannot be ordered and raises a type
            // mismatch.
            if (!IsComparable(l) || !IsComparable(r))
                throw new TypeMismatchException();
            // Exact kinds compare as decimal, so two 64-bit values that differ beyond double's
            // 53-bit precision still compare unequal.
            if (IsExact(l) && IsExact(r))
                return Math.Sign(ToDecimal(l).CompareTo(ToDecimal(r)));
            return Math.Sign(ToDouble(l).CompareTo(ToDouble(r)));
        }

        private static bool IsComparable(object o)
        {
            return o == null || o is bool || o is DateTime || IsNumber(o);
        }

        private static bool IsExact(object o)
        {
            // null and bool count as exact, along with decimal and every integer type; only float
            // and double do not.
            return o == null || o is bool || o is decimal || (IsNumber(o) && !(o is double) && !(o is float));
        }

        private object Arithmetic(object l, object r, char operation)
        {
            l = NUM(l);
            r = NUM(r);
            NumericKind kind = Widest(KindOf(l), KindOf(r));
            switch (kind)
            {
                case NumericKind.Currency:
                    // Decimal overflow becomes VBScript's overflow error; Currency does not fall
                    // back to Double.
                    try
                    {
                        decimal a = ToDecimal(l), b = ToDecimal(r);
                        return operation == '+' ? a + b : operation == '-' ? a - b : a * b;
                    }
                    catch (System.OverflowException)
                    {
                        throw new VBScriptOverflowException();
                    }
                case NumericKind.Single:
                {
                    float a = Convert.ToSingle(l, CultureInfo.InvariantCulture), b = Convert.ToSingle(r, CultureInfo.InvariantCulture);
                    float result = operation == '+' ? a + b : operation == '-' ? a - b : a * b;
                    // An infinite Single result is recomputed in Double: 3e38 + 3e38 overflows
                    // float and returns 6e38 as a double.
                    if (!float.IsInfinity(result))
                        return result;
                    goto case NumericKind.Double;
                }
                case NumericKind.Double:
                {
                    double a = ToDouble(l), b = ToDouble(r);
                    return operation == '+' ? a + b : operation == '-' ? a - b : a * b;
                }
                // Byte, Integer, Long and LongLong are computed as checked longs and narrowed by
                // Fit: Integer 30000 + 30000 gives 60000, returned as an int.
                default:
                    try
                    {
                        long a = Convert.ToInt64(l, CultureInfo.InvariantCulture), b = Convert.ToInt64(r, CultureInfo.InvariantCulture);
                        return Fit(checked(operation == '+' ? a + b : operation == '-' ? a - b : a * b), kind);
                    }
                    catch (System.OverflowException)
                    {
                        // Overflow of the 64-bit operation itself moves the result to Double.
                        goto case NumericKind.Double;
                    }
            }
        }

        private object IntegerArithmetic(object l, object r, char operation)
        {
            l = ValueOf(l);
            r = ValueOf(r);
            if (l is DBNull || r is DBNull)
                return DBNull.Value;
            l = NUM(l);
            r = NUM(r);
            // Rounding happens before the zero test, so a divisor of 0.4 rounds to 0 and raises
            // division by zero.
            long a = RoundToLong(l), b = RoundToLong(r);
            if (b == 0)
                throw new DivisionByZeroException();
            NumericKind kind = Widest(KindOf(l), KindOf(r));
            // Single, Double and Currency operands give a Long result, while Fit still widens it
            // when it does not fit.
            if (kind > NumericKind.LongLong)
                kind = NumericKind.Long;
            return Fit(operation == '\\' ? a / b : a % b, kind);
        }

        /// <summary>
        /// The smallest type of at least kind that holds value: Byte, Integer and Long overflow into
        /// the next, and on into Double, as in VBScript.
        /// </summary>
        private static object Fit(long value, NumericKind kind)
        {
            // LongLong results are returned as long without narrowing or widening.
            if (kind == NumericKind.LongLong)
                return value;
            if (kind == NumericKind.Byte && value >= byte.MinValue && value <= byte.MaxValue)
                return (byte)value;
            if (kind <= NumericKind.Integer && value >= short.MinValue && value <= short.MaxValue)
                return (short)value;
            if (value >= int.MinValue && value <= int.MaxValue)
                return (int)value;
            // A value outside int's range becomes Double: Long 2147483647 + 1 returns 2147483648
            // as a double.
            return (double)value;
        }

        private static NumericKind Widest(NumericKind a, NumericKind b)
        {
            // Currency with Single or Double gives Double; with any integer it stays Currency.
            if (a == NumericKind.Currency || b == NumericKind.Currency)
                return a == NumericKind.Single || a == NumericKind.Double || b == NumericKind.Single || b == NumericKind.Double
                    ? NumericKind.Double
                    : NumericKind.Currency;
            // Without Currency the later member of the enum wins, so Byte with Long gives Long.
            return a > b ? a : b;
        }

        private static NumericKind KindOf(object number)
        {
            switch (Type.GetTypeCode(number.GetType()))
            {
                case TypeCode.Byte: return NumericKind.Byte;
                case TypeCode.Int16: return NumericKind.Integer;
                case TypeCode.Int32: return NumericKind.Long;
                case TypeCode.Int64: return NumericKind.LongLong;
                case TypeCode.Single: return NumericKind.Single;
                case TypeCode.Decimal: return NumericKind.Currency;
                // Any type code not listed, including Double, maps to Double.
                default: return NumericKind.Double;
            }
        }

        /// <summary>
        /// An operand of a logical operator: Null, a boolean (also from "True"/"False") or a number.
        /// </summary>
        private object ToLogical(object o)
        {
            o = ValueOf(o);
            if (o is DBNull || o is bool)
                return o;
            var text = o as string;
            if (text != null)
            {
                // "True" and "False" are matched after trimming and ignoring case; any other
                // string goes to NUM.
                if (string.Equals(text.Trim(), "True", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(text.Trim(), "False", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return NUM(o);
        }

        private static bool IsTrue(object logical, bool whenNumberNonZero)
        {
            if (logical is bool)
                return (bool)logical;
            // whenNumberNonZero picks the reading of a number: any non-zero value is true, or only
            // -1 is; so 1 is true under the first and not under the second.
            return whenNumberNonZero ? ToLong(logical) != 0 : ToLong(logical) == -1;
        }

        private static object Bitwise(object left, object right, long result)
        {
            // Width rule: long when either operand is long, short when both are bool, byte or
            // short, otherwise int; True And a short returns a short.
            bool small = IsSmall(left) && IsSmall(right);
            if (left is long || right is long)
                return result;
            return small ? (object)(short)result : (int)result;
        }

        private static bool IsSmall(object o)
        {
            return o is bool || o is byte || o is short;
        }

        private static long ToLong(object logical)
        {
            if (logical is bool)
                return (bool)logical ? -1 : 0;
            return RoundToLong(logical);
        }

        private static long RoundToLong(object number)
        {
            try
            {
                // Banker's rounding is used for decimal, double and float: 2.5 rounds to 2 and 3.5
                // to 4.
                if (number is decimal)
                    return (long)Math.Round((decimal)number, MidpointRounding.ToEven);
                if (number is double || number is float)
                    return checked((long)Math.Round(Convert.ToDouble(number, CultureInfo.InvariantCulture), MidpointRounding.ToEven));
                return Convert.ToInt64(number, CultureInfo.InvariantCulture);
            }
            catch (System.OverflowException)
            {
                // Values outside long's range raise VBScript's overflow error instead of the .NET
                // exception.
                throw new VBScriptOverflowException();
            }
        }

        private double ToDouble(object o)
        {
            // The operand goes through NUM and is then converted using invariant culture.
            return Convert.ToDouble(NUM(o), CultureInfo.InvariantCulture);
        }

        private decimal ToDecimal(object o)
        {
            return Convert.ToDecimal(NUM(o), CultureInfo.InvariantCulture);
        }
    }
}

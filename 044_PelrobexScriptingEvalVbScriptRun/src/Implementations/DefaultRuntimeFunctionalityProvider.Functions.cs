/*
 * Implements VBScript's built-in functions and the statement helpers that translated code calls,
 * as one part of DefaultRuntimeFunctionalityProvider. Most functions first resolve their arguments
 * through ValueOf and the conversions NUM, STR, BOOL and DATE, so default members and strings are
 * read the same way as elsewhere in the provider, and many return DBNull.Value when given Null.
 * Integer arguments go through ToInt, which rounds with RoundToLong and raises an overflow outside
 * Int32. Counts and lengths go through NonNegative. Random-number state is kept per thread, and
 * string functions choose ordinal or case-insensitive culture comparison through Comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations
{
    /// <summary>
    /// VBScript's built-in functions and the statement support of translated code.
    /// </summary>
    public partial class DefaultRuntimeFunctionalityProvider
    {
        /// <summary>
        /// The compare argument value that makes Comparison choose case-insensitive current-culture
        /// comparison; any other value, or a missing argument, gives ordinal comparison.
        /// </summary>
        private const int VB_TEXT_COMPARE = 1;

        /// <summary>
        /// A ThreadStatic field starts null on every thread, so RND creates the generator lazily
        /// and each thread draws from its own sequence; RANDOMIZE replaces it.
        /// </summary>
        [ThreadStatic]
        private static Random _random;

        /// <summary>
        /// The number Rnd(0) repeats; it is 0 on each thread until RND has drawn one.
        /// </summary>
        [ThreadStatic]
        private static float _lastRandom;

        // Statement support

        public bool SETERROR(Exception e)
        {
            // A cancellation is never recorded, so On Error Resume Next cannot swallow a cancelled
            // evaluation; the false result reports that nothing was trapped.
            if (e is OperationCanceledException)
                return false;
            _err.Set(e);
            return true;
        }

        public void CLEARERROR()
        {
            _err.Clear();
        }

        public object NEWARRAY(params object[] upperBounds)
        {
            // Each upper bound becomes a length one greater, because arrays run from 0 to their
            // upper bound: a bound of 2 gives 3 elements, and -1 gives an empty dimension.
            int[] lengths = (upperBounds ?? new object[0]).Select(b => ToInt(b) + 1).ToArray();
            // A bound below -1 gives a negative length (for example -2 becomes -1), which is
            // reported as a subscript error before any array is created.
            if (lengths.Any(l => l < 0))
                throw new SubscriptOutOfRangeException();
            // No bounds give an empty array; a single bound gives a plain zero-based object[].
            if (lengths.Length <= 1)
                return new object[lengths.Length == 0 ? 0 : lengths[0]];
            // Several bounds give a rectangular array of that rank with every element null
            // (Empty).
            return Array.CreateInstance(typeof(object), lengths);
        }

        public object RESIZEARRAY(object array, params object[] upperBounds)
        {
            // The new array is built first, so invalid bounds fail before the old value is read.
            var resized = (Array)NEWARRAY(upperBounds);
            var old = ValueOf(array) as Array;
            // Nothing carries over from a value that is not an array, or from an array of another
            // rank; the result is the fresh, empty array.
            if (old == null || old.Rank != resized.Rank)
                return resized;
            if (old.Rank == 1)
            {
                // With one dimension the common prefix is copied: growing leaves the new tail
                // null, and shrinking drops the end.
                Array.Copy(old, resized, Math.Min(old.Length, resized.Length));
                return resized;
            }
            // With several dimensions every element whose indices exist in both arrays is kept.
            var indices = new int[old.Rank];
            // Each linear position n is split into indices with the last dimension varying
            // fastest. In a 2×3 array, n = 4 gives index 4 % 3 = 1 with 1 left over, then 1 % 2 =
            // 1, so (1,1).
            for (int n = 0; n < old.Length; n++)
            {
                int rest = n;
                bool inside = true;
                for (int d = old.Rank - 1; d >= 0; d--)
                {
                    indices[d] = rest % old.GetLength(d);
                    rest /= old.GetLength(d);
                    // inside stays true only if every index fits the new length of its dimension;
                    // an element beyond any new bound is dropped.
                    inside &= indices[d] < resized.GetLength(d);
                }
                if (inside)
                    resized.SetValue(old.GetValue(indices), indices);
            }
            return resized;
        }

        public object ERASE(object array)
        {
            var old = ValueOf(array) as Array;
            // Erase of anything that is not an array is a type mismatch.
            if (old == null)
                throw new TypeMismatchException("Erase");
            // The result is a new array with the same rank and lengths and every element null; the
            // old array is untouched, so the effect depends on the caller storing the result.
            return Array.CreateInstance(typeof(object), Enumerable.Range(0, old.Rank).Select(old.GetLength).ToArray());
        }

        public bool FORCONTINUE(object counter, object end, object step)
        {
            // Both sides are compared as Doubles after NUM, so an Integer counter of 2 and a
            // Double end of 2.0 are equal.
            int? comparison = CompareNumbers(counter, end);
            // A step of 0 or more continues while counter <= end, and a negative step while
            // counter >= end: For i = 10 To 1 Step -1 runs while i >= 1. A step of 0 counts as
            // ascending.
            return Convert.ToDouble(NUM(step), CultureInfo.InvariantCulture) >= 0 ? comparison <= 0 : comparison >= 0;
        }

        private int? CompareNumbers(object l, object r)
        {
            return Convert.ToDouble(NUM(l), CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(NUM(r), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Does nothing in this provider; CancellingCompatProvider tests its cancellation token
        /// before calling it.
        /// </summary>
        public void CheckForTimeout()
        {
        }

        public void CheckForTimeoutPeriodically()
        {
        }

        // Conversion

        public object CBOOL(object value)
        {
            return BOOL(value);
        }

        public object CBYTE(object value)
        {
            // The range check runs on the long, so it cannot overflow itself; 256 or -1 raises the
            // CByte overflow.
            long rounded = RoundToLong(NUM(value));
            if (rounded < byte.MinValue || rounded > byte.MaxValue)
                throw new VBScriptOverflowException("CByte");
            return (byte)rounded;
        }

        public object CCUR(object value)
        {
            try
            {
                // Currency keeps four decimal places and rounds halves to even: 1.00005 gives
                // 1.0000 and 1.00015 gives 1.0002.
                return Math.Round(Convert.ToDecimal(NUM(value), CultureInfo.InvariantCulture), 4, MidpointRounding.ToEven);
            }
            catch (System.OverflowException)
            {
                // A value beyond decimal's range becomes VBScript's overflow error, named for
                // CCur.
                throw new VBScriptOverflowException("CCur");
            }
        }

        public object CDATE(object value)
        {
            return DATE(value);
        }

        public object CDBL(object value)
        {
            return Convert.ToDouble(NUM(value), CultureInfo.InvariantCulture);
        }

        public object CINT(object value)
        {
            // Integer is 16-bit: 32768 overflows, while -32768 passes.
            long rounded = RoundToLong(NUM(value));
            if (rounded < short.MinValue || rounded > short.MaxValue)
                throw new VBScriptOverflowException("CInt");
            return (short)rounded;
        }

        public object CLNG(object value)
        {
            // Long is 32-bit here: 2147483648 overflows.
            long rounded = RoundToLong(NUM(value));
            if (rounded < int.MinValue || rounded > int.MaxValue)
                throw new VBScriptOverflowException("CLng");
            return (int)rounded;
        }

        public object CSNG(object value)
        {
            return Convert.ToSingle(NUM(value), CultureInfo.InvariantCulture);
        }

        public object CSTR(object value)
        {
            return STR(value);
        }

        public object HEX(object value)
        {
            return ToBase(value, 16);
        }

        public object OCT(object value)
        {
            return ToBase(value, 8);
        }

        private object ToBase(object value, int radix)
        {
            // Null gives Null; any other value is rounded to a whole number before its digits are
            // written.
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            object number = NUM(value);
            long rounded = RoundToLong(number);
            // Negative numbers show their two's complement at the width of their type.
            if (rounded < 0)
                rounded = number is short || number is byte ? (ushort)rounded : rounded >= int.MinValue ? (uint)rounded : rounded;
            // Convert.ToString writes hex letters in lowercase, hence the upper-casing.
            return Convert.ToString(rounded, radix).ToUpperInvariant();
        }

        // Maths

        public object ABS(object value)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            object number = NUM(value);
            // The sign test goes through Double, but the result comes from NEG, so the numeric
            // subtype of the result is whatever NEG produces.
            return IsNegative(number) ? NEG(number) : number;
        }

        private static bool IsNegative(object number)
        {
            return Convert.ToDouble(number, CultureInfo.InvariantCulture) < 0;
        }

        /// <summary>
        /// Each of these works on a Double and passes Null through via MathFunction.
        /// </summary>
        public object ATN(object value) { return MathFunction(value, Math.Atan); }
        public object COS(object value) { return MathFunction(value, Math.Cos); }
        public object SIN(object value) { return MathFunction(value, Math.Sin); }
        public object TAN(object value) { return MathFunction(value, Math.Tan); }
        public object EXP(object value) { return MathFunction(value, Math.Exp); }

        public object LOG(object value)
        {
            return MathFunction(value, v =>
            {
                // Log(0) and negative arguments raise an invalid-argument error instead of
                // returning the -Infinity or NaN that Math.Log gives.
                if (v <= 0)
                    throw new InvalidProcedureCallOrArgumentException();
                return Math.Log(v);
            });
        }

        public object SQR(object value)
        {
            return MathFunction(value, v =>
            {
                // Sqr of a negative number raises an error instead of returning NaN.
                if (v < 0)
                    throw new InvalidProcedureCallOrArgumentException();
                return Math.Sqrt(v);
            });
        }

        private object MathFunction(object value, Func<double, double> function)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            // The result is always a Double, whatever the argument's subtype.
            return function(Convert.ToDouble(NUM(value), CultureInfo.InvariantCulture));
        }

        public object FIX(object value)
        {
            // Fix cuts toward zero and Int toward minus infinity: Fix(-2.5) = -2 and Int(-2.5) =
            // -3, while both give 2 for 2.5.
            return Truncate(value, true);
        }

        public object INT(object value)
        {
            return Truncate(value, false);
        }

        private object Truncate(object value, bool towardZero)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            object number = NUM(value);
            if (number is decimal)
                return towardZero ? decimal.Truncate((decimal)number) : decimal.Floor((decimal)number);
            if (number is double || number is float)
            {
                double d = Convert.ToDouble(number, CultureInfo.InvariantCulture);
                double result = towardZero ? Math.Truncate(d) : Math.Floor(d);
                // A Single stays a Single, and decimal above stays decimal.
                return number is float ? (object)(float)result : result;
            }
            // Any other type NUM returns, including the integer subtypes, comes back unchanged.
            return number;
        }

        public object SGN(object value)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            // The sign is returned as an Integer: -1, 0 or 1.
            return (short)Math.Sign(Convert.ToDouble(NUM(value), CultureInfo.InvariantCulture));
        }

        public object ROUND(object value, object numDecimalPlaces = null)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            // A missing places argument rounds to a whole number. places is checked before the
            // value is converted, so a negative count fails first.
            int places = numDecimalPlaces == null ? 0 : ToInt(numDecimalPlaces);
            if (places < 0)
                throw new InvalidProcedureCallOrArgumentException();
            object number = NUM(value);
            if (number is decimal)
                return Math.Round((decimal)number, places, MidpointRounding.ToEven);
            if (number is double || number is float)
            {
                // Math.Round on a double accepts at most 15 digits, so larger counts are capped at
                // 15.
                double rounded = Math.Round(Convert.ToDouble(number, CultureInfo.InvariantCulture), Math.Min(places, 15), MidpointRounding.ToEven);
                return number is float ? (object)(float)rounded : rounded;
            }
            return number;
        }

        public object RND(object seed = null)
        {
            _random = _random ?? new Random();
            if (seed != null)
            {
                double value = Convert.ToDouble(NUM(seed), CultureInfo.InvariantCulture);
                // Rnd(0) repeats the last number of this thread's sequence.
                if (value == 0)
                    return _lastRandom;
                if (value < 0)
                    _random = new Random((int)(value * 1000));
            }
            _lastRandom = (float)_random.NextDouble();
            return _lastRandom;
        }

        public void RANDOMIZE(object seed = null)
        {
            // With no seed a new unseeded generator is created; otherwise the seed's Double hash
            // code is used, so equal seeds give equal sequences.
            _random = seed == null ? new Random() : new Random(Convert.ToDouble(NUM(seed), CultureInfo.InvariantCulture).GetHashCode());
        }

        // Strings

        public object ASC(object value)
        {
            string text = STR(value);
            // Asc of an empty string is an invalid-argument error.
            if (text.Length == 0)
                throw new InvalidProcedureCallOrArgumentException("Asc");
            // The first UTF-16 code unit is returned as an Integer. The cast wraps, so a code unit
            // above 32767 comes out negative: U+FFFF gives -1.
            return (short)text[0];
        }

        public object ASCW(object value)
        {
            // AscW and ChrW reuse Asc and Chr, which already work on UTF-16 code units.
            return ASC(value);
        }

        public object CHR(object value)
        {
            int code = ToInt(value);
            // Any code from 0 to 65535 is accepted, so Chr allows the same range as ChrW.
            if (code < 0 || code > char.MaxValue)
                throw new InvalidProcedureCallOrArgumentException("Chr");
            return ((char)code).ToString();
        }

        public object CHRW(object value)
        {
            return CHR(value);
        }

        public object LEN(object value)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            // Null has no length and gives Null; any other value is measured after conversion by
            // STR.
            return STR(value).Length;
        }

        public object LEFT(object value, object length)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            string text = STR(value);
            // A length beyond the text gives the whole text. A negative length is an error, and a
            // Null length is InvalidUseOfNull through NonNegative.
            int count = NonNegative(length, "Left");
            return text.Substring(0, Math.Min(count, text.Length));
        }

        public object RIGHT(object value, object length)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            string text = STR(value);
            int count = Math.Min(NonNegative(length, "Right"), text.Length);
            // Right("hello", 2): count = 2, so Substring(3) gives "lo".
            return text.Substring(text.Length - count);
        }

        public object MID(object value, object start, object length = null)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            string text = STR(value);
            int from = ToInt(start);
            // start is 1-based and must be at least 1. A start past the end gives "" rather than
            // an error.
            if (from < 1)
                throw new InvalidProcedureCallOrArgumentException("Mid");
            if (from > text.Length)
                return string.Empty;
            // Without a length the rest of the text is taken.
            int count = length == null ? text.Length : NonNegative(length, "Mid");
            // Mid("hello", 2, 3): from = 2, count = min(3, 5 - 2 + 1 = 4) = 3, so Substring(1, 3)
            // gives "ell".
            return text.Substring(from - 1, Math.Min(count, text.Length - from + 1));
        }

        public object INSTR(object string1, object string2)
        {
            // The two-argument form starts at 1 and compares ordinally.
            return INSTR((short)1, string1, string2, null);
        }

        public object INSTR(object start, object string1, object string2, object compare = null)
        {
            string1 = ValueOf(string1);
            string2 = ValueOf(string2);
            int from = ToInt(start);
            // start is checked before the Null test, so an invalid start raises an error even when
            // a string is Null.
            if (from < 1)
                throw new InvalidProcedureCallOrArgumentException("InStr");
            if (string1 is DBNull || string2 is DBNull)
                return DBNull.Value;
            string text = STR(string1), find = STR(string2);
            if (from > text.Length)
                return 0;
            // An empty search string returns start itself, provided start lies within the text.
            if (find.Length == 0)
                return from;
            // InStr(1, "hello", "l") searches from index 0, finds index 2 and returns 3; no match
            // gives -1 + 1 = 0.
            return text.IndexOf(find, from - 1, Comparison(compare)) + 1;
        }

        public object INSTRREV(object string1, object string2, object start = null, object compare = null)
        {
            string1 = ValueOf(string1);
            string2 = ValueOf(string2);
            if (string1 is DBNull || string2 is DBNull)
                return DBNull.Value;
            string text = STR(string1), find = STR(string2);
            int from = start == null ? -1 : ToInt(start);
            // A missing start means the end of the text, and -1 says the same explicitly; 0 or
            // anything below -1 is an error.
            if (from == 0 || from < -1)
                throw new InvalidProcedureCallOrArgumentException("InStrRev");
            if (from == -1)
                from = text.Length;
            // An empty search string returns start (the text's length when start is missing); this
            // is checked before the range test below.
            if (find.Length == 0)
                return from;
            if (from > text.Length || text.Length == 0)
                return 0;
            // The match must end at or before position from.
            int last = from - find.Length;
            // A search string longer than the first from characters cannot fit: from = 1 with "bc"
            // gives last = -1, so the result is 0.
            if (last < 0)
                return 0;
            // LastIndexOf searches backwards from index from - 1 over from characters and only
            // accepts matches lying wholly inside that range. InStrRev("abcabc", "bc", 5) searches
            // "abcab", finds index 1 and returns 2.
            return text.LastIndexOf(find, last + find.Length - 1, last + find.Length, Comparison(compare)) + 1;
        }

        public object LCASE(object value)
        {
            value = ValueOf(value);
            // Casing follows the current culture.
            return value is DBNull ? value : STR(value).ToLower(CultureInfo.CurrentCulture);
        }

        public object UCASE(object value)
        {
            value = ValueOf(value);
            return value is DBNull ? value : STR(value).ToUpper(CultureInfo.CurrentCulture);
        }

        public object LTRIM(object value)
        {
            value = ValueOf(value);
            // Only spaces are trimmed, here and in RTRIM and TRIM; tabs and line breaks stay.
            return value is DBNull ? value : STR(value).TrimStart(' ');
        }

        public object RTRIM(object value)
        {
            value = ValueOf(value);
            return value is DBNull ? value : STR(value).TrimEnd(' ');
        }

        public object TRIM(object value)
        {
            value = ValueOf(value);
            return value is DBNull ? value : STR(value).Trim(' ');
        }

        public object SPACE(object number)
        {
            // A negative count is an error, and a Null count is InvalidUseOfNull.
            return new string(' ', NonNegative(number, "Space"));
        }

        public object STRING(object number, object character)
        {
            character = ValueOf(character);
            if (character is DBNull)
                return DBNull.Value;
            char c;
            if (character is string)
            {
                if (((string)character).Length == 0)
                    throw new InvalidProcedureCallOrArgumentException("String");
                // A string argument contributes only its first character: String(3, "ab") = "aaa".
                c = ((string)character)[0];
            }
            else
                c = (char)(ToInt(character) % 256);
            return new string(c, NonNegative(number, "String"));
        }

        public object STRREVERSE(object value)
        {
            char[] characters = STR(value).ToCharArray();
            Array.Reverse(characters);
            return new string(characters);
        }

        public object STRCOMP(object string1, object string2, object compare = null)
        {
            string1 = ValueOf(string1);
            string2 = ValueOf(string2);
            if (string1 is DBNull || string2 is DBNull)
                return DBNull.Value;
            // string.Compare's magnitude varies, so only its sign is kept: -1, 0 or 1.
            return (short)Math.Sign(string.Compare(STR(string1), STR(string2), Comparison(compare)));
        }

        public object REPLACE(object expression, object find, object replaceWith, object start = null, object count = null, object compare = null)
        {
            string text = STR(expression), search = STR(find), replacement = STR(replaceWith);
            int from = start == null ? 1 : ToInt(start);
            int limit = count == null ? -1 : ToInt(count);
            // start defaults to 1 and count to -1 (replace all). A start below 1 or a count below
            // -1 is an error.
            if (from < 1 || limit < -1)
                throw new InvalidProcedureCallOrArgumentException("Replace");
            // As in VBScript the result starts at position start.
            text = from > text.Length ? string.Empty : text.Substring(from - 1);
            // Replace("abcabc", "b", "X", 3) first cuts the text to "cabc" and returns "caXc". An
            // empty search string or a count of 0 returns the cut text unchanged.
            if (search.Length == 0 || limit == 0)
                return text;
            StringComparison comparison = Comparison(compare);
            var result = new StringBuilder();
            int position = 0, replaced = 0;
            while (limit == -1 || replaced < limit)
            {
                int found = text.IndexOf(search, position, comparison);
                if (found < 0)
                    break;
                result.Append(text, position, found - position).Append(replacement);
                // The search resumes after the matched text, so inserted replacements are never
                // searched again: Replace("aaa", "a", "aa") gives "aaaaaa" and the loop ends.
                position = found + search.Length;
                replaced++;
            }
            return result.Append(text, position, text.Length - position).ToString();
        }

        public object SPLIT(object expression, object delimiter = null, object count = null, object compare = null)
        {
            string text = STR(expression);
            // A missing delimiter is a single space.
            string separator = delimiter == null ? " " : STR(delimiter);
            int limit = count == null ? -1 : ToInt(count);
            // An empty expression gives an empty array, not an array holding one empty element.
            if (text.Length == 0)
                return new object[0];
            // With an empty delimiter or a count of 1, the whole text is the only element.
            if (separator.Length == 0 || limit == 1)
                return new object[] { text };
            StringComparison comparison = Comparison(compare);
            var parts = new List<object>();
            int position = 0;
            // With a count, the loop stops after count - 1 pieces and the rest goes into the last
            // element whole: Split("a,b,c", ",", 2) gives "a" and "b,c". Any count below 2 other
            // than -1 and 1 ends the loop at once, so the text comes back whole.
            while (limit == -1 || parts.Count < limit - 1)
            {
                int found = text.IndexOf(separator, position, comparison);
                if (found < 0)
                    break;
                parts.Add(text.Substring(position, found - position));
                position = found + separator.Length;
            }
            // The remainder after the last delimiter is always added, so a trailing delimiter
            // yields a final empty element: "a," gives "a" and "".
            parts.Add(text.Substring(position));
            return parts.ToArray();
        }

        public object JOIN(object list, object delimiter = null)
        {
            var array = ValueOf(list) as Array;
            // Only one-dimensional arrays can be joined; anything else is a type mismatch.
            if (array == null || array.Rank != 1)
                throw new TypeMismatchException("Join");
            string separator = delimiter == null ? " " : STR(delimiter);
            // Every element goes through STR, and a missing delimiter is a single space.
            return string.Join(separator, array.Cast<object>().Select(item => STR(item)).ToArray());
        }

        public object FILTER(object inputStrings, object value, object include = null, object compare = null)
        {
            var array = ValueOf(inputStrings) as Array;
            if (array == null || array.Rank != 1)
                throw new TypeMismatchException("Filter");
            string match = STR(value);
            // include defaults to True, which keeps matches; False keeps the strings that do not
            // contain the value.
            bool keepMatches = include == null || BOOL(include);
            StringComparison comparison = Comparison(compare);
            // The test is a substring match; the result is a new zero-based array of strings,
            // possibly empty.
            return array.Cast<object>().Select(item => STR(item))
                .Where(item => (item.IndexOf(match, comparison) >= 0) == keepMatches)
                .Cast<object>().ToArray();
        }

        public object ESCAPE(object value)
        {
            var result = new StringBuilder();
            foreach (char c in STR(value))
            {
                // Letters, digits and @*_+-./ pass unchanged. Other characters up to 255 become
                // %XX, and the rest become %uXXXX, in uppercase hex: a space becomes %20 and
                // U+0100 becomes %u0100.
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "@*_+-./".IndexOf(c) >= 0)
                    result.Append(c);
                else if (c < 256)
                    result.Append('%').Append(((int)c).ToString("X2"));
                else
                    result.Append("%u").Append(((int)c).ToString("X4"));
            }
            return result.ToString();
        }

        public object UNESCAPE(object value)
        {
            string text = STR(value);
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                // A %u escape needs four more characters after the u (so i + 5 must still lie
                // inside the text) that parse as hex; the loop then skips past them.
                if (text[i] == '%' && i + 5 < text.Length && text[i + 1] == 'u'
                    && int.TryParse(text.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int wide))
                {
                    result.Append((char)wide);
                    i += 5;
                }
                else if (text[i] == '%' && i + 2 < text.Length
                    && int.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                {
                    result.Append((char)code);
                    i += 2;
                }
                else
                    result.Append(text[i]);
            }
            return result.ToString();
        }

        // Dates and times

        public object NOW()
        {
            DateTime now = DateTime.Now;
            // Sub-second ticks are dropped: 10:15:30.750 becomes 10:15:30.
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        public object DATE()
        {
            return DateTime.Today;
        }

        public object TIME()
        {
            DateTime now = (DateTime)NOW();
            // Only the time of day is kept, added to VBScriptConstants.ZeroDate, the same base
            // that TIMESERIAL and TIMEVALUE use.
            return VBScriptConstants.ZeroDate + now.TimeOfDay;
        }

        public object TIMER()
        {
            // Seconds since midnight as a Single, fractions included.
            return (float)DateTime.Now.TimeOfDay.TotalSeconds;
        }

        public object YEAR(object date) { return DatePartOf(date, d => d.Year); }
        public object MONTH(object date) { return DatePartOf(date, d => d.Month); }
        public object DAY(object date) { return DatePartOf(date, d => d.Day); }
        public object HOUR(object time) { return DatePartOf(time, d => d.Hour); }
        public object MINUTE(object time) { return DatePartOf(time, d => d.Minute); }
        public object SECOND(object time) { return DatePartOf(time, d => d.Second); }

        private object DatePartOf(object value, Func<DateTime, int> part)
        {
            value = ValueOf(value);
            if (value is DBNull)
                return DBNull.Value;
            // The part comes back as an Integer; Null passes through.
            return (short)part(DATE(value));
        }

        public object WEEKDAY(object date, object firstDayOfWeek = null)
        {
            date = ValueOf(date);
            if (date is DBNull)
                return DBNull.Value;
            return (short)WeekdayOf(DATE(date), FirstDay(firstDayOfWeek, 1));
        }

        private static int WeekdayOf(DateTime date, int firstDayOfWeek)
        {
            // DayOfWeek counts Sunday as 0. With first day 1 (Sunday), a Sunday gives (0 - 0 + 7)
            // % 7 + 1 = 1. With first day 2 (Monday), a Sunday gives (0 - 1 + 7) % 7 + 1 = 7 and a
            // Monday gives 1. The + 7 keeps the remainder non-negative.
            return ((int)date.DayOfWeek - (firstDayOfWeek - 1) + 7) % 7 + 1;
        }

        /// <summary>
        /// A first-day-of-week argument (1 = Sunday ... 7 = Saturday); 0 is the culture's own.
        /// </summary>
        private int FirstDay(object firstDayOfWeek, int whenMissing)
        {
            int day = firstDayOfWeek == null ? whenMissing : ToInt(firstDayOfWeek);
            if (day == 0)
                day = (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 1;
            if (day < 1 || day > 7)
                throw new InvalidProcedureCallOrArgumentException();
            return day;
        }

        public object DATEADD(object interval, object number, object date)
        {
            DateTime start = DATE(date);
            int amount = ToInt(number);
            try
            {
                // Intervals are case-insensitive. "y", "d" and "w" all add days, and "ww" adds
                // whole weeks; number is first rounded to a whole amount by ToInt.
                switch (STR(interval).ToLowerInvariant())
                {
                    case "yyyy": return start.AddYears(amount);
                    case "q": return start.AddMonths(3 * amount);
                    case "m": return start.AddMonths(amount);
                    case "y":
                    case "d":
                    case "w": return start.AddDays(amount);
                    case "ww": return start.AddDays(7.0 * amount);
                    case "h": return start.AddHours(amount);
                    case "n": return start.AddMinutes(amount);
                    case "s": return start.AddSeconds(amount);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A result outside DateTime's range becomes an invalid-argument error for DateAdd.
                throw new InvalidProcedureCallOrArgumentException("DateAdd");
            }
            // Reached only when the interval matched no case.
            throw new InvalidProcedureCallOrArgumentException("DateAdd");
        }

        public object DATEDIFF(object interval, object date1, object date2, object firstDayOfWeek = null, object firstWeekOfYear = null)
        {
            date1 = ValueOf(date1);
            date2 = ValueOf(date2);
            if (date1 is DBNull || date2 is DBNull)
                return DBNull.Value;
            DateTime from = DATE(date1), to = DATE(date2);
            // Counts boundaries crossed rather than time elapsed: "yyyy" from 31 Dec 2020 to 1 Jan
            // 2021 is 1, and so is "m" from 31 Jan to 1 Feb.
            switch (STR(interval).ToLowerInvariant())
            {
                case "yyyy": return to.Year - from.Year;
                // Months 1-3 fall in quarter index 0, so from March to April of the same year
                // gives 0 * 4 + (4 - 1) / 3 - (3 - 1) / 3 = 1.
                case "q": return (to.Year - from.Year) * 4 + (to.Month - 1) / 3 - (from.Month - 1) / 3;
                case "m": return (to.Year - from.Year) * 12 + to.Month - from.Month;
                case "y":
                // Days compare dates only, ignoring the time: 23:59 to 00:01 the next day is 1.
                case "d": return (int)(to.Date - from.Date).TotalDays;
                // "w" counts whole weeks of elapsed days, so 13 days give 13 / 7 = 1.
                case "w": return (int)(to.Date - from.Date).TotalDays / 7;
                case "ww":
                {
                    int first = FirstDay(firstDayOfWeek, 1);
                    // "ww" moves both dates back to the start of their week and counts the weeks
                    // between those starts. With Sunday first, a Saturday to the next day (Sunday)
                    // is 1.
                    DateTime fromWeek = from.Date.AddDays(-(WeekdayOf(from, first) - 1));
                    DateTime toWeek = to.Date.AddDays(-(WeekdayOf(to, first) - 1));
                    return (int)(toWeek - fromWeek).TotalDays / 7;
                }
                // Hours, minutes and seconds count unit boundaries by integer division of the
                // ticks: 10:59 to 11:00 is 1 hour, while 10:00 to 10:59 is 0.
                case "h": return (int)(Floor(to, TimeSpan.TicksPerHour) - Floor(from, TimeSpan.TicksPerHour));
                case "n": return (int)(Floor(to, TimeSpan.TicksPerMinute) - Floor(from, TimeSpan.TicksPerMinute));
                case "s": return (int)(Floor(to, TimeSpan.TicksPerSecond) - Floor(from, TimeSpan.TicksPerSecond));
            }
            // An unknown interval is an invalid-argument error for DateDiff.
            throw new InvalidProcedureCallOrArgumentException("DateDiff");
        }

        private static long Floor(DateTime date, long unit)
        {
            return date.Ticks / unit;
        }

        public object DATEPART(object interval, object date, object firstDayOfWeek = null, object firstWeekOfYear = null)
        {
            date = ValueOf(date);
            if (date is DBNull)
                return DBNull.Value;
            DateTime value = DATE(date);
            switch (STR(interval).ToLowerInvariant())
            {
                case "yyyy": return value.Year;
                // Months 1-3 give 1, 4-6 give 2, and so on: May gives (5 - 1) / 3 + 1 = 2.
                case "q": return (value.Month - 1) / 3 + 1;
                case "m": return value.Month;
                case "y": return value.DayOfYear;
                case "d": return value.Day;
                case "w": return WeekdayOf(value, FirstDay(firstDayOfWeek, 1));
                // The first day defaults to 1 and the first-week rule defaults to 1; VarFormat
                // computes the week number.
                case "ww": return VarFormat.DatePartWeekOfYear(value, FirstDay(firstDayOfWeek, 1), firstWeekOfYear == null ? 1 : ToInt(firstWeekOfYear));
                case "h": return value.Hour;
                case "n": return value.Minute;
                case "s": return value.Second;
            }
            throw new InvalidProcedureCallOrArgumentException("DatePart");
        }

        public object DATESERIAL(object year, object month, object day)
        {
            int y = ToInt(year);
            // Two-digit years as VBScript reads them: 0-29 are 2000-2029, 30-99 are 1930-1999.
            if (y >= 0 && y < 30)
                y += 2000;
            else if (y >= 30 && y < 100)
                y += 1900;
            try
            {
                // Month and day are added as offsets from 1 January, so out-of-range parts roll
                // over: DateSerial(2020, 13, 1) is 1 Jan 2021, and DateSerial(2020, 3, 0) is 29
                // Feb 2020.
                return new DateTime(y, 1, 1).AddMonths(ToInt(month) - 1).AddDays(ToInt(day) - 1);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Years outside DateTime's range, negative years included, become an
                // invalid-argument error.
                throw new InvalidProcedureCallOrArgumentException("DateSerial");
            }
        }

        public object DATEVALUE(object date)
        {
            // Drops the time and keeps midnight of the date.
            return DATE(date).Date;
        }

        public object TIMESERIAL(object hour, object minute, object second)
        {
            // The parts are added one at a time, so they roll into each other: TimeSerial(0, 90,
            // 0) is 1:30, and 25 hours passes into the day after ZeroDate.
            return VBScriptConstants.ZeroDate.AddHours(ToInt(hour)).AddMinutes(ToInt(minute)).AddSeconds(ToInt(second));
        }

        public object TIMEVALUE(object time)
        {
            // Only the time of day of the converted value is kept.
            return VBScriptConstants.ZeroDate + DATE(time).TimeOfDay;
        }

        public object MONTHNAME(object month, object abbreviate = null)
        {
            int value = ToInt(month);
            if (value < 1 || value > 12)
                throw new InvalidProcedureCallOrArgumentException("MonthName");
            // abbreviate defaults to False, and the name itself comes from VarFormat.
            return VarFormat.MonthName(value, abbreviate != null && BOOL(abbreviate));
        }

        public object WEEKDAYNAME(object weekday, object abbreviate = null, object firstDayOfWeek = null)
        {
            int value = ToInt(weekday);
            if (value < 1 || value > 7)
                throw new InvalidProcedureCallOrArgumentException("WeekdayName");
            // Only 1 to 7 is accepted, and the first day defaults to 1 (Sunday).
            return VarFormat.WeekdayName(value, abbreviate != null && BOOL(abbreviate), FirstDay(firstDayOfWeek, 1));
        }

        public object FORMATDATETIME(object date, object namedFormat = null)
        {
            // namedFormat defaults to 0.
            return VarFormat.FormatDateTime(DATE(date), namedFormat == null ? 0 : ToInt(namedFormat));
        }

        public object FORMATNUMBER(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null)
        {
            // Missing arguments become -1 for the digit count and -2 for the other three, passed
            // to VarFormat unchanged; given values go through ToInt. FORMATCURRENCY and
            // FORMATPERCENT follow the same scheme.
            return VarFormat.FormatNumber(NUM(expression), Tristate(numDigitsAfterDecimal, -1), Tristate(includeLeadingDigit, -2),
                Tristate(useParensForNegativeNumbers, -2), Tristate(groupDigits, -2));
        }

        public object FORMATCURRENCY(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null)
        {
            return VarFormat.FormatCurrency(NUM(expression), Tristate(numDigitsAfterDecimal, -1), Tristate(includeLeadingDigit, -2),
                Tristate(useParensForNegativeNumbers, -2), Tristate(groupDigits, -2));
        }

        public object FORMATPERCENT(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null)
        {
            return VarFormat.FormatPercent(NUM(expression), Tristate(numDigitsAfterDecimal, -1), Tristate(includeLeadingDigit, -2),
                Tristate(useParensForNegativeNumbers, -2), Tristate(groupDigits, -2));
        }

        private int Tristate(object value, int whenMissing)
        {
            return value == null ? whenMissing : ToInt(value);
        }

        // Types

        public bool ISARRAY(object value)
        {
            // Tests the value as passed, without resolving it through ValueOf.
            return value is Array;
        }

        public bool ISBOOL(object value)
        {
            // True for a Boolean, or for a string that reads True or False after trimming, in any
            // case: " false " counts.
            if (value is bool)
                return true;
            var text = value as string;
            return text != null && (string.Equals(text.Trim(), "True", StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(text.Trim(), "False", StringComparison.OrdinalIgnoreCase));
        }

        public bool ISDATE(object value)
        {
            // A string counts when TryParseDate accepts it; numbers never count as dates.
            value = ValueOf(value);
            if (value is DateTime)
                return true;
            var text = value as string;
            return text != null && TryParseDate(text, out DateTime _);
        }

        public bool ISEMPTY(object value)
        {
            // Only Empty (null) is empty; "" and 0 are not.
            return value == null;
        }

        public bool ISNULL(object value)
        {
            return value is DBNull;
        }

        public bool ISNUMERIC(object value)
        {
            value = ValueOf(value);
            // Empty and Booleans count as numeric, as do the types IsNumber accepts; strings must
            // parse through TryParseNumber.
            if (value == null || value is bool || IsNumber(value))
                return true;
            var text = value as string;
            return text != null && TryParseNumber(text, out double _);
        }

        public bool ISOBJECT(object value)
        {
            // Nothing is an object, and so is any non-null value that IsPlainValue rejects; Empty
            // is not.
            return value == VBScriptConstants.Nothing || (value != null && !IsPlainValue(value));
        }

        public object TYPENAME(object value)
        {
            // The special values are checked first; an array of any element type is "Variant()".
            if (value == null) return "Empty";
            if (value is DBNull) return "Null";
            if (value == VBScriptConstants.Nothing) return "Nothing";
            if (value is Array) return "Variant()";
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return "Boolean";
                case TypeCode.Byte: return "Byte";
                case TypeCode.Int16: return "Integer";
                case TypeCode.Int32:
                // Int32 and Int64 both read as Long, and decimal reads as Currency.
                case TypeCode.Int64: return "Long";
                case TypeCode.Single: return "Single";
                case TypeCode.Double: return "Double";
                case TypeCode.Decimal: return "Currency";
                case TypeCode.DateTime: return "Date";
                case TypeCode.String: return "String";
            }
            // Any other type reports its .NET type name.
            return value.GetType().Name;
        }

        public object VARTYPE(object value)
        {
            // Arrays are caught before TYPENAME, whose "Variant()" has no case below and would
            // otherwise fall through to 9.
            if (value is Array) return (short)8204;
            switch ((string)TYPENAME(value))
            {
                case "Empty": return (short)0;
                case "Null": return (short)1;
                case "Integer": return (short)2;
                case "Long": return (short)3;
                case "Single": return (short)4;
                case "Double": return (short)5;
                case "Currency": return (short)6;
                case "Date": return (short)7;
                case "String": return (short)8;
                case "Boolean": return (short)11;
                case "Byte": return (short)17;
                // Every other name, objects and Nothing included, gives 9.
                default: return (short)9;
            }
        }

        // Arrays and other

        public object ARRAY(params object[] values)
        {
            // The params array itself is returned, zero-based; a null argument list gives an empty
            // array.
            return values ?? new object[0];
        }

        public object LBOUND(object array, object dimension = null)
        {
            return Bound(array, dimension, true);
        }

        public object UBOUND(object array, object dimension = null)
        {
            return Bound(array, dimension, false);
        }

        private object Bound(object array, object dimension, bool lower)
        {
            var value = ValueOf(array) as Array;
            if (value == null)
                throw new TypeMismatchException(lower ? "LBound" : "UBound");
            // dimension is 1-based and defaults to 1; 0, or a value above the rank, is a subscript
            // error.
            int rank = dimension == null ? 1 : ToInt(dimension);
            if (rank < 1 || rank > value.Rank)
                throw new SubscriptOutOfRangeException();
            // Arrays from NEWARRAY and ARRAY are zero-based, so LBound is 0 and UBound is length -
            // 1: NEWARRAY(2) gives UBound 2.
            return lower ? value.GetLowerBound(rank - 1) : value.GetUpperBound(rank - 1);
        }

        public object RGB(object red, object green, object blue)
        {
            // Each channel is clamped to 255, and red takes the low byte: RGB(255, 0, 0) = 255,
            // RGB(0, 0, 1) = 65536, and RGB(300, 0, 0) = 255. Negative channels are errors.
            return Math.Min(255, NonNegative(red, "RGB")) + Math.Min(255, NonNegative(green, "RGB")) * 256
                   + Math.Min(255, NonNegative(blue, "RGB")) * 65536;
        }

        /// <summary>
        /// The error carries the requested name as text.
        /// </summary>
        public object CREATEOBJECT(object progId)
        {
            // No COM components exist to create here.
            throw new ActiveXComponentCannotCreateObjectException(STR(progId));
        }

        private int ToInt(object value)
        {
            // Every integer argument goes through NUM, then RoundToLong, then a range check, so a
            // value beyond Int32 raises the VBScript overflow instead of wrapping.
            long rounded = RoundToLong(NUM(value));
            if (rounded < int.MinValue || rounded > int.MaxValue)
                throw new VBScriptOverflowException();
            return (int)rounded;
        }

        private int NonNegative(object value, string functionName)
        {
            // Null gets its own error naming the function, checked before any conversion.
            if (ValueOf(value) is DBNull)
                throw new InvalidUseOfNullException(functionName);
            int number = ToInt(value);
            if (number < 0)
                throw new InvalidProcedureCallOrArgumentException(functionName);
            return number;
        }

        private StringComparison Comparison(object compare)
        {
            // Only a compare of 1 selects case-insensitive current-culture comparison. A missing
            // compare, 0 or any other number gives ordinal comparison, so "A" and "a" differ by
            // default.
            return compare != null && ToInt(compare) == VB_TEXT_COMPARE
                ? StringComparison.CurrentCultureIgnoreCase
                : StringComparison.Ordinal;
        }
    }
}

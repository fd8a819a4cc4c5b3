/*
 * Declares the whole run-time surface that translated VBScript code calls, on top of the value
 * access of IAccessValuesUsingVBScriptRules. Arguments and most results are object, so each can
 * carry a VBScript subtype, Empty as null or Null as DBNull.Value. The bool results serve
 * statements and type tests directly. DefaultRuntimeFunctionalityProvider implements these
 * members, and CancellingCompatProvider wraps any implementation by forwarding every member.
 */
using System;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// What code translated from VBScript calls at run time: the operators with VBScript's rules
    /// (Variant types, Null propagation, numeric promotion), support for statements (arrays, loops,
    /// On Error) and the built-in functions, named as VBScript names them. Optional arguments that
    /// are left out are passed as null.
    /// </summary>
    public interface IProvideVBScriptCompatFunctionalityToIndividualRequests : IAccessValuesUsingVBScriptRules
    {
        // Arithmetic and concatenation
        object ADD(object l, object r);
        /// <summary>
        /// l and r are the left and right operands in source order; order matters for SUBT, DIV,
        /// INTDIV, MOD, POW and CONCAT.
        /// </summary>
        object SUBT(object l, object r);
        object MULT(object l, object r);
        object DIV(object l, object r);
        object INTDIV(object l, object r);
        object MOD(object l, object r);
        object POW(object l, object r);
        object NEG(object o);
        object CONCAT(object l, object r);

        // Comparison: True, False or Null
        object EQ(object l, object r);
        object NOTEQ(object l, object r);
        object LT(object l, object r);
        object GT(object l, object r);
        object LTE(object l, object r);
        object GTE(object l, object r);
        object IS(object l, object r);

        // Logical and bitwise
        object AND(object l, object r);
        object OR(object l, object r);
        object XOR(object l, object r);
        object NOT(object o);
        object EQV(object l, object r);
        object IMP(object l, object r);

        // Statement support
        ErrObject ERR { get; }
        /// <summary>
        /// Records an error trapped by On Error Resume Next; false for errors that must not be
        /// trapped (a cancelled evaluation).
        /// </summary>
        bool SETERROR(Exception e);
        /// <summary>
        /// In DefaultRuntimeFunctionalityProvider this calls Clear on the same error object that
        /// SETERROR fills.
        /// </summary>
        void CLEARERROR();
        /// <summary>
        /// NEWARRAY takes upper bounds, not lengths: NEWARRAY(2) gives three elements with indices
        /// 0 to 2, and several bounds give a rectangular array.
        /// </summary>
        object NEWARRAY(params object[] upperBounds);
        /// <summary>
        /// RESIZEARRAY returns a new array holding the old elements that fit and leaves the old one
        /// unchanged, so the caller has to store the result.
        /// </summary>
        object RESIZEARRAY(object array, params object[] upperBounds);
        /// <summary>
        /// ERASE also returns a new array rather than clearing in place: in the default provider it
        /// has the same shape and every element is Empty.
        /// </summary>
        object ERASE(object array);
        /// <summary>
        /// Whether a For loop goes on: counter not past end in the direction of step.
        /// </summary>
        bool FORCONTINUE(object counter, object end, object step);
        /// <summary>
        /// Both checks do nothing in DefaultRuntimeFunctionalityProvider; CancellingCompatProvider
        /// makes them throw OperationCanceledException once its thread's token is cancelled.
        /// </summary>
        void CheckForTimeout();
        void CheckForTimeoutPeriodically();

        // Conversion
        object CBOOL(object value);
        object CBYTE(object value);
        object CCUR(object value);
        object CDATE(object value);
        object CDBL(object value);
        object CINT(object value);
        object CLNG(object value);
        object CSNG(object value);
        object CSTR(object value);
        object HEX(object value);
        object OCT(object value);

        // Maths
        object ABS(object value);
        object ATN(object value);
        object COS(object value);
        object SIN(object value);
        object TAN(object value);
        object EXP(object value);
        object LOG(object value);
        object SQR(object value);
        object FIX(object value);
        object INT(object value);
        object SGN(object value);
        /// <summary>
        /// Optional parameters default to null, which implementations read as left out; ROUND then
        /// rounds to a whole number.
        /// </summary>
        object ROUND(object value, object numDecimalPlaces = null);
        /// <summary>
        /// In the default provider a seed of 0 repeats the last number, a negative seed reseeds,
        /// and any other seed or none draws the next number.
        /// </summary>
        object RND(object seed = null);
        void RANDOMIZE(object seed = null);

        // Strings
        object ASC(object value);
        object ASCW(object value);
        object CHR(object value);
        object CHRW(object value);
        object LEN(object value);
        object LEFT(object value, object length);
        object RIGHT(object value, object length);
        object MID(object value, object start, object length = null);
        object INSTR(object string1, object string2);
        /// <summary>
        /// A call with three arguments can only bind to this overload, so its first argument is the
        /// start position; the two-argument form starts at 1.
        /// </summary>
        object INSTR(object start, object string1, object string2, object compare = null);
        object INSTRREV(object string1, object string2, object start = null, object compare = null);
        object LCASE(object value);
        object UCASE(object value);
        object LTRIM(object value);
        object RTRIM(object value);
        object TRIM(object value);
        object SPACE(object number);
        object STRING(object number, object character);
        object STRREVERSE(object value);
        object STRCOMP(object string1, object string2, object compare = null);
        object REPLACE(object expression, object find, object replaceWith, object start = null, object count = null, object compare = null);
        object SPLIT(object expression, object delimiter = null, object count = null, object compare = null);
        object JOIN(object list, object delimiter = null);
        object FILTER(object inputStrings, object value, object include = null, object compare = null);
        object ESCAPE(object value);
        object UNESCAPE(object value);

        // Dates and times
        object NOW();
        /// <summary>
        /// DATE() gives today, while DATE(object, string) from the base interface converts a value;
        /// C# tells the two apart by argument count.
        /// </summary>
        object DATE();
        object TIME();
        object TIMER();
        object YEAR(object date);
        object MONTH(object date);
        object DAY(object date);
        object HOUR(object time);
        object MINUTE(object time);
        object SECOND(object time);
        object WEEKDAY(object date, object firstDayOfWeek = null);
        object DATEADD(object interval, object number, object date);
        object DATEDIFF(object interval, object date1, object date2, object firstDayOfWeek = null, object firstWeekOfYear = null);
        object DATEPART(object interval, object date, object firstDayOfWeek = null, object firstWeekOfYear = null);
        object DATESERIAL(object year, object month, object day);
        object DATEVALUE(object date);
        object TIMESERIAL(object hour, object minute, object second);
        object TIMEVALUE(object time);
        object MONTHNAME(object month, object abbreviate = null);
        object WEEKDAYNAME(object weekday, object abbreviate = null, object firstDayOfWeek = null);
        object FORMATDATETIME(object date, object namedFormat = null);
        object FORMATNUMBER(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null);
        object FORMATCURRENCY(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null);
        object FORMATPERCENT(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null);

        // Types
        bool ISARRAY(object value);
        /// <summary>
        /// The Is* tests return bool rather than a Variant, so conditions can use them directly.
        /// </summary>
        bool ISBOOL(object value);
        bool ISDATE(object value);
        bool ISEMPTY(object value);
        bool ISNULL(object value);
        bool ISNUMERIC(object value);
        bool ISOBJECT(object value);
        object TYPENAME(object value);
        /// <summary>
        /// In the default provider neither TYPENAME nor VARTYPE resolves default members first;
        /// they classify the value exactly as passed.
        /// </summary>
        object VARTYPE(object value);

        // Arrays and other
        object ARRAY(params object[] values);
        object LBOUND(object array, object dimension = null);
        object UBOUND(object array, object dimension = null);
        object RGB(object red, object green, object blue);
        /// <summary>
        /// In the default provider every call raises ActiveXComponentCannotCreateObjectException.
        /// </summary>
        object CREATEOBJECT(object progId);
    }
}

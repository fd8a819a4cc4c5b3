/*
 * Adds cooperative cancellation to any compat provider by wrapping it. The two timeout checks that
 * translated code calls first test a per-thread CancellationToken, then run the wrapped provider's
 * own checks. The host sets the token with SetTokenForCurrentThread on the thread that will run
 * the evaluation, because the token lives in a ThreadStatic field that no other thread sees. The
 * token stays in force on that thread until replaced, so passing CancellationToken.None afterwards
 * keeps it out of later work on a reused thread. Every other member forwards its arguments
 * unchanged to the wrapped provider, which therefore holds all evaluation state, Err included.
 */
using System;
using System.Collections;
using System.Threading;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations
{
    /// <summary>
    /// Wraps a compat provider so that the timeout checks translated code makes in its loops observe
    /// a cancellation token set for the running thread: a cancelled evaluation then stops at its next
    /// check instead of running on. Every other member is the wrapped provider's.
    /// </summary>
    public class CancellingCompatProvider : IProvideVBScriptCompatFunctionalityToIndividualRequests
    {
        /// <summary>
        /// Each thread sees its own token. A thread that never called SetTokenForCurrentThread
        /// holds default(CancellationToken), which can never be cancelled, so its checks always
        /// pass.
        /// </summary>
        [ThreadStatic]
        private static CancellationToken _token;

        /// <summary>
        /// All behaviour except the token test comes from this provider, which is fixed at
        /// construction.
        /// </summary>
        private readonly IProvideVBScriptCompatFunctionalityToIndividualRequests _inner;

        public CancellingCompatProvider(IProvideVBScriptCompatFunctionalityToIndividualRequests inner)
        {
            // A null inner provider fails here, not at the first forwarded call.
            _inner = inner ?? throw new ArgumentNullException(nameof(inner));
        }

        /// <summary>
        /// Sets the token the checks on this thread observe; CancellationToken.None clears it.
        /// </summary>
        public static void SetTokenForCurrentThread(CancellationToken token)
        {
            // Replaces only the calling thread's token; evaluations running on other threads keep
            // theirs.
            _token = token;
        }

        public void CheckForTimeout()
        {
            // The token is tested before the inner check, so a cancellation surfaces as
            // OperationCanceledException even when the inner provider would also report a timeout
            // on the same call.
            _token.ThrowIfCancellationRequested();
            // Reached only when not cancelled, so the inner provider's own timeout rules still
            // apply.
            _inner.CheckForTimeout();
        }

        public void CheckForTimeoutPeriodically()
        {
            // The token is tested on every call, however often the inner provider does its own
            // work here.
            _token.ThrowIfCancellationRequested();
            _inner.CheckForTimeoutPeriodically();
        }

        public ErrObject ERR
        {
            // Err is the inner provider's object, so errors recorded through SETERROR and read
            // through ERR are the same state.
            get { return _inner.ERR; }
        }

        /// <summary>
        /// The value conversions pass the caller's message through, so error texts are those the
        /// inner provider builds.
        /// </summary>
        public object VAL(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.VAL(o, optionalExceptionMessageForInvalidContent); }
        public object OBJ(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.OBJ(o, optionalExceptionMessageForInvalidContent); }
        public object NUM(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.NUM(o, optionalExceptionMessageForInvalidContent); }
        public string STR(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.STR(o, optionalExceptionMessageForInvalidContent); }
        public bool BOOL(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.BOOL(o, optionalExceptionMessageForInvalidContent); }
        public DateTime DATE(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.DATE(o, optionalExceptionMessageForInvalidContent); }
        public bool IF(object o, string optionalExceptionMessageForInvalidContent = null) { return _inner.IF(o, optionalExceptionMessageForInvalidContent); }
        /// <summary>
        /// A params array handed on as an array is forwarded as that same array, not wrapped in a
        /// new one-element array, so CALL, SET, NEWARRAY, RESIZEARRAY and ARRAY see exactly the
        /// caller's arguments.
        /// </summary>
        public object CALL(object target, string member, params object[] arguments) { return _inner.CALL(target, member, arguments); }
        public void SET(object value, object target, string member, params object[] arguments) { _inner.SET(value, target, member, arguments); }
        /// <summary>
        /// Enumeration itself performs no token test; only CheckForTimeout and
        /// CheckForTimeoutPeriodically do.
        /// </summary>
        public IEnumerable ENUMERABLE(object o) { return _inner.ENUMERABLE(o); }
        public object ADD(object l, object r) { return _inner.ADD(l, r); }
        public object SUBT(object l, object r) { return _inner.SUBT(l, r); }
        public object MULT(object l, object r) { return _inner.MULT(l, r); }
        public object DIV(object l, object r) { return _inner.DIV(l, r); }
        public object INTDIV(object l, object r) { return _inner.INTDIV(l, r); }
        public object MOD(object l, object r) { return _inner.MOD(l, r); }
        public object POW(object l, object r) { return _inner.POW(l, r); }
        public object NEG(object o) { return _inner.NEG(o); }
        public object CONCAT(object l, object r) { return _inner.CONCAT(l, r); }
        /// <summary>
        /// The comparisons return object, so a Null result from the inner provider passes through
        /// unchanged.
        /// </summary>
        public object EQ(object l, object r) { return _inner.EQ(l, r); }
        public object NOTEQ(object l, object r) { return _inner.NOTEQ(l, r); }
        public object LT(object l, object r) { return _inner.LT(l, r); }
        public object GT(object l, object r) { return _inner.GT(l, r); }
        public object LTE(object l, object r) { return _inner.LTE(l, r); }
        public object GTE(object l, object r) { return _inner.GTE(l, r); }
        public object IS(object l, object r) { return _inner.IS(l, r); }
        public object AND(object l, object r) { return _inner.AND(l, r); }
        public object OR(object l, object r) { return _inner.OR(l, r); }
        public object XOR(object l, object r) { return _inner.XOR(l, r); }
        public object NOT(object o) { return _inner.NOT(o); }
        public object EQV(object l, object r) { return _inner.EQV(l, r); }
        public object IMP(object l, object r) { return _inner.IMP(l, r); }
        /// <summary>
        /// The result is forwarded as is. With DefaultRuntimeFunctionalityProvider inside, the
        /// OperationCanceledException that the checks above raise is declined (false) and not
        /// recorded in Err.
        /// </summary>
        public bool SETERROR(Exception e) { return _inner.SETERROR(e); }
        public void CLEARERROR() { _inner.CLEARERROR(); }
        public object NEWARRAY(params object[] upperBounds) { return _inner.NEWARRAY(upperBounds); }
        public object RESIZEARRAY(object array, params object[] upperBounds) { return _inner.RESIZEARRAY(array, upperBounds); }
        public object ERASE(object array) { return _inner.ERASE(array); }
        /// <summary>
        /// FORCONTINUE makes no token test, so cancellation inside a loop depends on the loop also
        /// calling one of the timeout checks.
        /// </summary>
        public bool FORCONTINUE(object counter, object end, object step) { return _inner.FORCONTINUE(counter, end, step); }
        public object CBOOL(object value) { return _inner.CBOOL(value); }
        public object CBYTE(object value) { return _inner.CBYTE(value); }
        public object CCUR(object value) { return _inner.CCUR(value); }
        public object CDATE(object value) { return _inner.CDATE(value); }
        public object CDBL(object value) { return _inner.CDBL(value); }
        public object CINT(object value) { return _inner.CINT(value); }
        public object CLNG(object value) { return _inner.CLNG(value); }
        public object CSNG(object value) { return _inner.CSNG(value); }
        public object CSTR(object value) { return _inner.CSTR(value); }
        public object HEX(object value) { return _inner.HEX(value); }
        public object OCT(object value) { return _inner.OCT(value); }
        public object ABS(object value) { return _inner.ABS(value); }
        public object ATN(object value) { return _inner.ATN(value); }
        public object COS(object value) { return _inner.COS(value); }
        public object SIN(object value) { return _inner.SIN(value); }
        public object TAN(object value) { return _inner.TAN(value); }
        public object EXP(object value) { return _inner.EXP(value); }
        public object LOG(object value) { return _inner.LOG(value); }
        public object SQR(object value) { return _inner.SQR(value); }
        public object FIX(object value) { return _inner.FIX(value); }
        public object INT(object value) { return _inner.INT(value); }
        public object SGN(object value) { return _inner.SGN(value); }
        /// <summary>
        /// Optional defaults are null here, as in the interface, so an argument left out through
        /// either type reaches the inner provider as null.
        /// </summary>
        public object ROUND(object value, object numDecimalPlaces = null) { return _inner.ROUND(value, numDecimalPlaces); }
        /// <summary>
        /// RND and RANDOMIZE keep their state wherever the inner provider keeps it; this wrapper
        /// adds no state beyond the token.
        /// </summary>
        public object RND(object seed = null) { return _inner.RND(seed); }
        public void RANDOMIZE(object seed = null) { _inner.RANDOMIZE(seed); }
        public object ASC(object value) { return _inner.ASC(value); }
        public object ASCW(object value) { return _inner.ASCW(value); }
        public object CHR(object value) { return _inner.CHR(value); }
        public object CHRW(object value) { return _inner.CHRW(value); }
        public object LEN(object value) { return _inner.LEN(value); }
        public object LEFT(object value, object length) { return _inner.LEFT(value, length); }
        public object RIGHT(object value, object length) { return _inner.RIGHT(value, length); }
        public object MID(object value, object start, object length = null) { return _inner.MID(value, start, length); }
        /// <summary>
        /// Both InStr overloads are forwarded separately, so each form keeps the inner provider's
        /// own start and compare handling.
        /// </summary>
        public object INSTR(object string1, object string2) { return _inner.INSTR(string1, string2); }
        public object INSTR(object start, object string1, object string2, object compare = null) { return _inner.INSTR(start, string1, string2, compare); }
        public object INSTRREV(object string1, object string2, object start = null, object compare = null) { return _inner.INSTRREV(string1, string2, start, compare); }
        public object LCASE(object value) { return _inner.LCASE(value); }
        public object UCASE(object value) { return _inner.UCASE(value); }
        public object LTRIM(object value) { return _inner.LTRIM(value); }
        public object RTRIM(object value) { return _inner.RTRIM(value); }
        public object TRIM(object value) { return _inner.TRIM(value); }
        public object SPACE(object number) { return _inner.SPACE(number); }
        public object STRING(object number, object character) { return _inner.STRING(number, character); }
        public object STRREVERSE(object value) { return _inner.STRREVERSE(value); }
        public object STRCOMP(object string1, object string2, object compare = null) { return _inner.STRCOMP(string1, string2, compare); }
        public object REPLACE(object expression, object find, object replaceWith, object start = null, object count = null, object compare = null) { return _inner.REPLACE(expression, find, replaceWith, start, count, compare); }
        public object SPLIT(object expression, object delimiter = null, object count = null, object compare = null) { return _inner.SPLIT(expression, delimiter, count, compare); }
        public object JOIN(object list, object delimiter = null) { return _inner.JOIN(list, delimiter); }
        public object FILTER(object inputStrings, object value, object include = null, object compare = null) { return _inner.FILTER(inputStrings, value, include, compare); }
        public object ESCAPE(object value) { return _inner.ESCAPE(value); }
        public object UNESCAPE(object value) { return _inner.UNESCAPE(value); }
        public object NOW() { return _inner.NOW(); }
        /// <summary>
        /// DATE() is today's date; the DATE(object, string) conversion above is a separate overload
        /// and is forwarded separately.
        /// </summary>
        public object DATE() { return _inner.DATE(); }
        public object TIME() { return _inner.TIME(); }
        public object TIMER() { return _inner.TIMER(); }
        public object YEAR(object date) { return _inner.YEAR(date); }
        public object MONTH(object date) { return _inner.MONTH(date); }
        public object DAY(object date) { return _inner.DAY(date); }
        public object HOUR(object time) { return _inner.HOUR(time); }
        public object MINUTE(object time) { return _inner.MINUTE(time); }
        public object SECOND(object time) { return _inner.SECOND(time); }
        public object WEEKDAY(object date, object firstDayOfWeek = null) { return _inner.WEEKDAY(date, firstDayOfWeek); }
        public object DATEADD(object interval, object number, object date) { return _inner.DATEADD(interval, number, date); }
        public object DATEDIFF(object interval, object date1, object date2, object firstDayOfWeek = null, object firstWeekOfYear = null) { return _inner.DATEDIFF(interval, date1, date2, firstDayOfWeek, firstWeekOfYear); }
        public object DATEPART(object interval, object date, object firstDayOfWeek = null, object firstWeekOfYear = null) { return _inner.DATEPART(interval, date, firstDayOfWeek, firstWeekOfYear); }
        public object DATESERIAL(object year, object month, object day) { return _inner.DATESERIAL(year, month, day); }
        public object DATEVALUE(object date) { return _inner.DATEVALUE(date); }
        public object TIMESERIAL(object hour, object minute, object second) { return _inner.TIMESERIAL(hour, minute, second); }
        public object TIMEVALUE(object time) { return _inner.TIMEVALUE(time); }
        public object MONTHNAME(object month, object abbreviate = null) { return _inner.MONTHNAME(month, abbreviate); }
        public object WEEKDAYNAME(object weekday, object abbreviate = null, object firstDayOfWeek = null) { return _inner.WEEKDAYNAME(weekday, abbreviate, firstDayOfWeek); }
        public object FORMATDATETIME(object date, object namedFormat = null) { return _inner.FORMATDATETIME(date, namedFormat); }
        public object FORMATNUMBER(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null) { return _inner.FORMATNUMBER(expression, numDigitsAfterDecimal, includeLeadingDigit, useParensForNegativeNumbers, groupDigits); }
        public object FORMATCURRENCY(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null) { return _inner.FORMATCURRENCY(expression, numDigitsAfterDecimal, includeLeadingDigit, useParensForNegativeNumbers, groupDigits); }
        public object FORMATPERCENT(object expression, object numDigitsAfterDecimal = null, object includeLeadingDigit = null, object useParensForNegativeNumbers = null, object groupDigits = null) { return _inner.FORMATPERCENT(expression, numDigitsAfterDecimal, includeLeadingDigit, useParensForNegativeNumbers, groupDigits); }
        public bool ISARRAY(object value) { return _inner.ISARRAY(value); }
        public bool ISBOOL(object value) { return _inner.ISBOOL(value); }
        public bool ISDATE(object value) { return _inner.ISDATE(value); }
        public bool ISEMPTY(object value) { return _inner.ISEMPTY(value); }
        public bool ISNULL(object value) { return _inner.ISNULL(value); }
        public bool ISNUMERIC(object value) { return _inner.ISNUMERIC(value); }
        public bool ISOBJECT(object value) { return _inner.ISOBJECT(value); }
        public object TYPENAME(object value) { return _inner.TYPENAME(value); }
        public object VARTYPE(object value) { return _inner.VARTYPE(value); }
        /// <summary>
        /// ARRAY forwards the params array itself, so a null argument list arrives at the inner
        /// provider as null.
        /// </summary>
        public object ARRAY(params object[] values) { return _inner.ARRAY(values); }
        public object LBOUND(object array, object dimension = null) { return _inner.LBOUND(array, dimension); }
        public object UBOUND(object array, object dimension = null) { return _inner.UBOUND(array, dimension); }
        public object RGB(object red, object green, object blue) { return _inner.RGB(red, green, blue); }
        /// <summary>
        /// Nothing is inherited from the inner provider, so any member added to the interface needs
        /// its own forward here before the class compiles.
        /// </summary>
        public object CREATEOBJECT(object progId) { return _inner.CREATEOBJECT(progId); }    }
}

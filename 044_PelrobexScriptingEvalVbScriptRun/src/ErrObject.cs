/*
 * Keeps VBScript's error state (number, description, source) in a thread-static record that every
 * ErrObject instance shares on that thread. Raise throws a CustomVBScriptException; Set records an
 * exception caught under On Error Resume Next, taking the number from a SpecificVBScriptException
 * or mapping common .NET exceptions to VBScript numbers. Clear resets the record.
 */
using System;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// VBScript's Err object. Scripts reach it by name (Err.Number, Err.Raise ...); the state is kept
    /// per thread, as each evaluation runs on one thread. Its default property, as in VBScript, is
    /// Number.
    /// </summary>
    [System.Reflection.DefaultMember("Number")]
    public class ErrObject
    {
        /// <summary>
        /// Each thread starts with null and gets a fresh record on first access through State.
        /// </summary>
        [ThreadStatic]
        private static ErrorState _state;

        private static ErrorState State
        {
            get { return _state ?? (_state = new ErrorState()); }
        }

        public int Number
        {
            get { return State.Number; }
            set { State.Number = value; }
        }

        public string Description
        {
            get { return State.Description ?? string.Empty; }
            set { State.Description = value; }
        }

        public string Source
        {
            get { return State.Source ?? string.Empty; }
            set { State.Source = value; }
        }

        public void Clear()
        {
            // Replacing the whole record returns Number to 0 and Description and Source to empty
            // strings.
            _state = new ErrorState();
        }

        public void Raise(object number, object source = null, object description = null)
        {
            var retriever = DefaultRuntimeSupportClassFactory.DefaultVBScriptValueRetriever;
            // Raise leaves the stored state untouched; the error is recorded only if a handler
            // catches the exception and calls Set.
            int errorNumber = Convert.ToInt32(retriever.NUM(number));
            throw new CustomVBScriptException(
                errorNumber,
                IsMissing(source) ? "Microsoft VBScript runtime error" : retriever.STR(source),
                IsMissing(description) ? null : retriever.STR(description));
        }

        /// <summary>
        /// Records an error trapped under On Error Resume Next.
        /// </summary>
        internal void Set(Exception e)
        {
            var specific = e as SpecificVBScriptException;
            _state = new ErrorState
            {
                Number = specific != null ? specific.ErrorNumber : NumberOf(e),
                Description = e.Message,
                Source = specific is CustomVBScriptException ? e.Source : "Microsoft VBScript runtime error"
            };
        }

        /// <summary>
        /// DivideByZeroException gives 11 and NullReferenceException 424, the same numbers
        /// DivisionByZeroException and ObjectRequiredException carry; any unlisted type becomes 5.
        /// </summary>
        private static int NumberOf(Exception e)
        {
            if (e is DivideByZeroException) return 11;
            if (e is System.OverflowException) return 6;
            if (e is InvalidCastException || e is FormatException) return 13;
            if (e is IndexOutOfRangeException) return 9;
            if (e is NullReferenceException) return 424;
            return 5;
        }

        private static bool IsMissing(object value)
        {
            // Type.Missing counts as absent, so an optional argument passed that way gets the
            // default source or description.
            return value == null || value == Type.Missing;
        }

        public override string ToString()
        {
            return Number.ToString();
        }

        private class ErrorState
        {
            public int Number;
            public string Description;
            public string Source;
        }
    }
}

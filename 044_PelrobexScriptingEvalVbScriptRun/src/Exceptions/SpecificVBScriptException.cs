/*
 * Defines the VBScript run-time errors as exception types, each fixing the number that
 * ErrObject.Set copies into Err.Number and building its message from VBScript's standard text.
 * Most subclasses append an optional detail through Describe.
 * InvalidProcedureCallOrArgumentException uses a given detail as the whole message instead.
 * CustomVBScriptException, thrown by Err.Raise, carries a script-chosen number, source and
 * description.
 */
using System;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions
{
    /// <summary>
    /// A VBScript run-time error: the message is the one VBScript gives and ErrorNumber is the value
    /// Err.Number reports for it.
    /// </summary>
    public abstract class SpecificVBScriptException : Exception
    {
        /// <summary>
        /// Each subclass passes its fixed number here; ErrObject.Set reads it back through
        /// ErrorNumber.
        /// </summary>
        protected SpecificVBScriptException(int errorNumber, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ErrorNumber = errorNumber;
        }

        public int ErrorNumber { get; }

        /// <summary>
        /// A caller's own message replaces the standard one; an empty one keeps it.
        /// </summary>
        protected static string Describe(string standardMessage, string detail)
        {
            // Describe("Type mismatch", "x") gives "Type mismatch: 'x'"; a null or empty detail
            // leaves the standard text alone.
            return string.IsNullOrEmpty(detail) ? standardMessage : standardMessage + ": '" + detail + "'";
        }
    }

    /// <summary>
    /// Number 13 is also what ErrObject gives InvalidCastException and FormatException when
    /// trapped.
    /// </summary>
    public class TypeMismatchException : SpecificVBScriptException
    {
        public TypeMismatchException(string detail = null, Exception innerException = null)
            : base(13, Describe("Type mismatch", detail), innerException) { }
    }

    public class InvalidUseOfNullException : SpecificVBScriptException
    {
        public InvalidUseOfNullException(string detail = null)
            : base(94, Describe("Invalid use of Null", detail)) { }
    }

    public class InvalidProcedureCallOrArgumentException : SpecificVBScriptException
    {
        /// <summary>
        /// A non-empty detail replaces the standard text instead of being appended to it.
        /// </summary>
        public InvalidProcedureCallOrArgumentException(string detail = null)
            : base(5, string.IsNullOrEmpty(detail) ? "Invalid procedure call or argument" : detail) { }
    }

    public class VBScriptOverflowException : SpecificVBScriptException
    {
        public VBScriptOverflowException(string detail = null)
            : base(6, Describe("Overflow", detail)) { }
    }

    public class DivisionByZeroException : SpecificVBScriptException
    {
        /// <summary>
        /// No detail can be supplied, so the message is always "Division by zero".
        /// </summary>
        public DivisionByZeroException()
            : base(11, "Division by zero") { }
    }

    public class SubscriptOutOfRangeException : SpecificVBScriptException
    {
        public SubscriptOutOfRangeException(string detail = null)
            : base(9, Describe("Subscript out of range", detail)) { }
    }

    public class ObjectRequiredException : SpecificVBScriptException
    {
        public ObjectRequiredException(string detail = null)
            : base(424, Describe("Object required", detail)) { }
    }

    public class ObjectDoesNotSupportPropertyOrMemberException : SpecificVBScriptException
    {
        public ObjectDoesNotSupportPropertyOrMemberException(string detail = null)
            : base(438, Describe("Object doesn't support this property or method", detail)) { }
    }

    public class ObjectNotCollectionException : SpecificVBScriptException
    {
        public ObjectNotCollectionException(string detail = null)
            : base(451, Describe("Object not a collection", detail)) { }
    }

    public class WrongNumberOfArgumentsException : SpecificVBScriptException
    {
        public WrongNumberOfArgumentsException(string detail = null)
            : base(450, Describe("Wrong number of arguments or invalid property assignment", detail)) { }
    }

    public class ActiveXComponentCannotCreateObjectException : SpecificVBScriptException
    {
        public ActiveXComponentCannotCreateObjectException(string detail = null)
            : base(429, Describe("ActiveX component can't create object", detail)) { }
    }

    /// <summary>
    /// Raised by script code through Err.Raise.
    /// </summary>
    public class CustomVBScriptException : SpecificVBScriptException
    {
        /// <summary>
        /// An empty or null description falls back to "Unknown runtime error", and the given source
        /// replaces the exception's Source, which ErrObject.Set keeps for this type only.
        /// </summary>
        public CustomVBScriptException(int errorNumber, string source, string description)
            : base(errorNumber, string.IsNullOrEmpty(description) ? "Unknown runtime error" : description)
        {
            Source = source;
        }
    }
}

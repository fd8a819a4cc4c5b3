using System;
using System.Collections;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport
{
    /// <summary>
    /// Reads values the way VBScript does: conversions to string, number, boolean and date, an
    /// object's default member, and late-bound member calls and assignments. The optional message,
    /// where given, is what the error names when a value can not be converted (else the value).
    /// </summary>
    public interface IAccessValuesUsingVBScriptRules
    {
        /// <summary>
        /// The value of a reference: an object's parameterless default member where it has one, a
        /// copy of an array (VBScript arrays are values), anything else as it is.
        /// </summary>
        object VAL(object o, string optionalExceptionMessageForInvalidContent = null);

        /// <summary>
        /// The object of a Set assignment; a plain value is an "Object required" error.
        /// </summary>
        object OBJ(object o, string optionalExceptionMessageForInvalidContent = null);

        /// <summary>
        /// A numeric value: numbers keep their type, Empty is 0, True is -1, a date is its serial
        /// number and a string is parsed as a Double.
        /// </summary>
        object NUM(object o, string optionalExceptionMessageForInvalidContent = null);

        string STR(object o, string optionalExceptionMessageForInvalidContent = null);

        bool BOOL(object o, string optionalExceptionMessageForInvalidContent = null);

        DateTime DATE(object o, string optionalExceptionMessageForInvalidContent = null);

        /// <summary>
        /// The truth of a condition: as BOOL, except that Null counts as False.
        /// </summary>
        bool IF(object o, string optionalExceptionMessageForInvalidContent = null);

        /// <summary>
        /// Calls member of target with the arguments (case-insensitive). A null member is the
        /// default member: an array element, an indexer, a delegate or the type's DefaultMember.
        /// </summary>
        object CALL(object target, string member, params object[] arguments);

        /// <summary>
        /// Assigns value to member of target (a null member: an array element or the default
        /// member), with the arguments as indices.
        /// </summary>
        void SET(object value, object target, string member, params object[] arguments);

        /// <summary>
        /// The items a For Each walks: an array's elements or a collection's items.
        /// </summary>
        IEnumerable ENUMERABLE(object o);
    }
}

/*
 * Converts script values to numbers, strings, booleans and dates, and reads, calls and assigns
 * members of .NET objects by name at run time. Every conversion first passes its input through
 * ValueOf, so an object with a parameterless default member converts as that member's value. CALL
 * and SET pick between a named member (InvokeMember, SetMember) and the object's default action
 * (CallDefault, SetDefault), and these call each other when a member's value must itself be
 * indexed or assigned into. Arguments reach .NET members through BuildArguments and ConvertTo,
 * which turn script values back into the parameter types with the same conversion methods. The
 * only field is a constant set of binding flags, so instances share no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;

namespace Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations
{
    /// <summary>
    /// Reads and converts values by VBScript's rules, and calls members of objects late-bound, with
    /// names matched without regard to case as VBScript does.
    /// </summary>
    public class VBScriptEsqueValueRetriever : IAccessValuesUsingVBScriptRules
    {
        /// <summary>
        /// Static members are included, and FlattenHierarchy adds public static members declared on
        /// base classes; IgnoreCase matters only for GetField, since the property and method
        /// lookups compare names themselves.
        /// </summary>
        private const BindingFlags MEMBER_FLAGS =
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;

        public object VAL(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            // Arrays are copied with Array.Clone, a shallow copy, so the caller gets a new array
            // whose elements are the same objects; no default member is looked up.
            var array = o as Array;
            if (array != null)
                return array.Clone();
            return ValueOf(o);
        }

        public object OBJ(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            // Null, arrays and objects pass unchanged; DBNull and every other plain value (string,
            // number, boolean, date, enum) is rejected.
            if (o is DBNull || (o != null && !(o is Array) && IsPlainValue(o)))
                throw new ObjectRequiredException(Detail(optionalExceptionMessageForInvalidContent, o));
            return o;
        }

        public object NUM(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            // Resolving the default member first means an object whose default property holds 5
            // converts as 5.
            o = ValueOf(o);
            if (o == null)
                return (short)0;
            if (o is DBNull)
                throw new InvalidUseOfNullException(optionalExceptionMessageForInvalidContent);
            // True is -1, as in VBScript, returned as a short like the Empty case above.
            if (o is bool)
                return (short)((bool)o ? -1 : 0);
            if (o is DateTime)
                return ((DateTime)o).ToOADate();
            // The enum is reduced to its underlying integer and run through NUM again, so an enum
            // over uint comes back as a long.
            if (o is Enum)
                return NUM(Convert.ChangeType(o, Enum.GetUnderlyingType(o.GetType()), CultureInfo.InvariantCulture), optionalExceptionMessageForInvalidContent);
            // A char is parsed as text, so '7' becomes 7.0 and 'a' is a type mismatch.
            if (o is char)
                o = o.ToString();
            var text = o as string;
            if (text != null)
            {
                if (TryParseNumber(text, out double parsed))
                    return parsed;
                throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, text));
            }
            // Signed integers, floats and decimals keep their type; each unsigned type is widened
            // to a signed type that holds its whole range, so a uint of 4000000000 becomes a long.
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return o;
                case TypeCode.SByte:
                    return (short)(sbyte)o;
                case TypeCode.UInt16:
                    return (int)(ushort)o;
                case TypeCode.UInt32:
                    return (long)(uint)o;
                case TypeCode.UInt64:
                    return (decimal)(ulong)o;
            }
            // Reached for objects with no usable default member, and for primitive types outside
            // the switch.
            throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, o));
        }

        public string STR(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            o = ValueOf(o);
            if (o == null)
                return string.Empty;
            if (o is DBNull)
                throw new InvalidUseOfNullException(optionalExceptionMessageForInvalidContent);
            var text = o as string;
            if (text != null)
                return text;
            if (o is bool)
                return (bool)o ? "True" : "False";
            if (o is decimal)
                // Dividing by 1 with 28 decimal places drops trailing zeros, so 1.50 reads as 1.5.
                return VarFormat.Format((decimal)o / 1.0000000000000000000000000000m, null);
            if (o is DateTime || o.GetType().IsPrimitive)
                return o is char ? o.ToString() : VarFormat.Format(o, null);
            // Objects that are neither arrays nor Nothing fall through to their own ToString.
            if (o is Array || o == VBScriptConstants.Nothing)
                throw new TypeMismatchException(optionalExceptionMessageForInvalidContent);
            return o.ToString();
        }

        public bool BOOL(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            o = ValueOf(o);
            if (o == null)
                return false;
            if (o is DBNull)
                throw new InvalidUseOfNullException(optionalExceptionMessageForInvalidContent);
            if (o is bool)
                return (bool)o;
            var text = o as string;
            if (text != null)
            {
                // Text is trimmed and compared ignoring case, so " TRUE " is true; other text is
                // read as a number, where "0" is false and "&H1" is true.
                text = text.Trim();
                if (string.Equals(text, "True", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(text, "False", StringComparison.OrdinalIgnoreCase))
                    return false;
                if (TryParseNumber(text, out double parsed))
                    return parsed != 0;
                throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, o));
            }
            // A date is false only when its OLE Automation serial is 0.
            if (o is DateTime)
                return ((DateTime)o).ToOADate() != 0;
            // IsNumber excludes char, so a char reaching here is a type mismatch rather than a
            // boolean.
            if (IsNumber(o))
                return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
            throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, o));
        }

        public DateTime DATE(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            o = ValueOf(o);
            if (o == null)
                return VBScriptConstants.ZeroDate;
            if (o is DBNull)
                throw new InvalidUseOfNullException(optionalExceptionMessageForInvalidContent);
            if (o is DateTime)
                return (DateTime)o;
            var text = o as string;
            if (text != null)
            {
                // Date text is tried before number text, so a string is read as a serial only when
                // no culture parses it as a date.
                if (TryParseDate(text, out DateTime parsed))
                    return parsed;
                if (TryParseNumber(text, out double serial))
                    return FromSerial(serial, optionalExceptionMessageForInvalidContent);
                throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, o));
            }
            if (o is bool || IsNumber(o))
                return FromSerial(Convert.ToDouble(NUM(o), CultureInfo.InvariantCulture), optionalExceptionMessageForInvalidContent);
            throw new TypeMismatchException(Detail(optionalExceptionMessageForInvalidContent, o));
        }

        public bool IF(object o, string optionalExceptionMessageForInvalidContent = null)
        {
            o = ValueOf(o);
            // Unlike BOOL, Null yields false instead of raising invalid use of Null.
            return !(o is DBNull) && BOOL(o, optionalExceptionMessageForInvalidContent);
        }

        public object CALL(object target, string member, params object[] arguments)
        {
            // A null argument array is treated as no arguments.
            arguments = arguments ?? new object[0];
            // A null member name selects the target's default action: its value, an array element,
            // a delegate call or an indexer.
            if (member == null)
                return CallDefault(target, arguments);
            // The member name becomes the error's text, so calling a member on Empty, Null or a
            // plain value reports the name.
            if (target == null || target == VBScriptConstants.Nothing || target is DBNull || IsPlainValue(target))
                throw new ObjectRequiredException(member);
            return InvokeMember(target, member, arguments);
        }

        public void SET(object value, object target, string member, params object[] arguments)
        {
            arguments = arguments ?? new object[0];
            if (member == null)
            {
                SetDefault(value, target, arguments);
                return;
            }
            if (target == null || target == VBScriptConstants.Nothing || target is DBNull || IsPlainValue(target))
                throw new ObjectRequiredException(member);
            SetMember(target, member, arguments, value);
        }

        /// <summary>
        /// A dictionary enumerates its keys, as For Each does over a VBScript dictionary.
        /// </summary>
        public IEnumerable ENUMERABLE(object o)
        {
            var dictionary = o as IDictionary;
            if (dictionary != null)
                return dictionary.Keys;
            // Strings are IEnumerable in .NET but are refused here, so For Each over text is an
            // error.
            if (o is string || !(o is IEnumerable))
                throw new ObjectNotCollectionException();
            return (IEnumerable)o;
        }

        /// <summary>
        /// Strings, numbers, booleans, dates, Null and arrays: the values that are not objects.
        /// </summary>
        internal static bool IsPlainValue(object o)
        {
            // Null and booleans count as plain values, and enums and chars do too.
            return o == null || o is string || o is DateTime || o is DBNull || o is decimal || o is Array || o is Enum
                || o.GetType().IsPrimitive;
        }

        internal static bool IsNumber(object o)
        {
            // Booleans and chars are primitives but are not numbers here; decimals are.
            if (o == null || o is bool || o is char)
                return false;
            return o.GetType().IsPrimitive || o is decimal;
        }

        /// <summary>
        /// Numbers in the current culture, then the invariant one; &amp;H and &amp;O prefixes give
        /// hexadecimal and octal.
        /// </summary>
        internal static bool TryParseNumber(string text, out double result)
        {
            result = 0;
            text = text.Trim();
            if (text.Length == 0)
                return false;
            // Prefixed text needs at least one digit after the prefix; "&HFF" gives 255 and "&O17"
            // gives 15, while "&H" alone falls to the double parse and fails. With base 16,
            // Convert.ToInt64 reads 16 digits as two's complement, so "&HFFFFFFFFFFFFFFFF" gives
            // -1.
            if (text.Length > 2 && text[0] == '&' && (text[1] == 'H' || text[1] == 'h' || text[1] == 'O' || text[1] == 'o'))
            {
                try
                {
                    result = Convert.ToInt64(text.Substring(2), char.ToUpperInvariant(text[1]) == 'H' ? 16 : 8);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            // NumberStyles.Any allows signs, thousands separators, currency symbols and exponents;
            // the current culture goes first, so "1,5" reads as 1.5 under a culture with a comma
            // decimal separator.
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out result)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Dates in the current culture, then the invariant one; a time alone falls on date zero.
        /// </summary>
        internal static bool TryParseDate(string text, out DateTime result)
        {
            // NoCurrentDateDefault makes a time-only string parse onto year 1, day 1 instead of
            // today.
            const DateTimeStyles STYLES = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault;
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, STYLES, out result)
                && !DateTime.TryParse(text, CultureInfo.InvariantCulture, STYLES, out result))
                return false;
            // A result on year 1, day 1 is moved to the script's zero date with its time kept, so
            // "10:30" becomes the zero date at 10:30.
            if (result.Date == DateTime.MinValue.Date)
                result = VBScriptConstants.ZeroDate + result.TimeOfDay;
            return true;
        }

        internal static DateTime FromSerial(double serial, string message = null)
        {
            try
            {
                // DateTime.FromOADate throws ArgumentException for serials outside its range; that
                // becomes the script's overflow error.
                return DateTime.FromOADate(serial);
            }
            catch (ArgumentException)
            {
                throw new VBScriptOverflowException(message);
            }
        }

        /// <summary>
        /// What an error names: the caller's message where given, else the value.
        /// </summary>
        private static string Detail(string message, object o)
        {
            // An empty message counts as none.
            return string.IsNullOrEmpty(message) ? DescribeValue(o) : message;
        }

        internal static string DescribeValue(object o)
        {
            if (o == null)
                return null;
            var text = o as string;
            // Strings are quoted so that an empty or blank value stays visible in the error text.
            return text != null ? "\"" + text + "\"" : o.ToString();
        }

        /// <summary>
        /// An object's value: its parameterless default member where it has one, else the object.
        /// </summary>
        internal object ValueOf(object o)
        {
            // Plain values, null and Nothing have no default member and are returned unchanged.
            if (o == null || IsPlainValue(o) || o == VBScriptConstants.Nothing)
                return o;
            // The attribute is looked up with inheritance, so a default member declared on a base
            // class applies.
            string name = DefaultMemberName(o.GetType());
            if (name == null)
                return o;
            // Only a readable property without indexes qualifies; an indexer named as the default
            // is passed over, and the object itself is returned.
            foreach (var property in o.GetType().GetProperties(MEMBER_FLAGS))
                if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase) && property.CanRead
                    && property.GetIndexParameters().Length == 0)
                    return property.GetValue(o, null);
            // A method qualifies only if it can be called with no arguments, every parameter being
            // optional or a params array; property accessors are excluded by IsSpecialName.
            foreach (var method in o.GetType().GetMethods(MEMBER_FLAGS))
                if (string.Equals(method.Name, name, StringComparison.OrdinalIgnoreCase) && !method.IsSpecialName
                    && method.GetParameters().All(p => p.IsOptional || IsParamArray(p)))
                    return Invoke(method, o, new object[0]);
            return o;
        }

        private object CallDefault(object target, object[] arguments)
        {
            // With no arguments the default action is the value itself, so an array or a plain
            // value comes back unchanged.
            if (arguments.Length == 0)
                return ValueOf(target);
            var array = target as Array;
            if (array != null)
            {
                try
                {
                    // The argument count must equal the array's rank; a(1, 2) on a two-dimensional
                    // array reads element [1, 2].
                    return array.GetValue(ToIndices(arguments, array.Rank));
                }
                catch (IndexOutOfRangeException)
                {
                    // Array.GetValue throws IndexOutOfRangeException for an index outside the
                    // bounds; the script sees subscript out of range.
                    throw new SubscriptOutOfRangeException();
                }
            }
            var function = target as Delegate;
            if (function != null)
                return Invoke(function.Method, function.Target, arguments);
            if (target == null || target == VBScriptConstants.Nothing || IsPlainValue(target))
                throw new TypeMismatchException();
            string name = DefaultMemberName(target.GetType());
            if (name != null)
                return InvokeMember(target, name, arguments);
            // Dictionaries and lists are used only when the type names no default member, and only
            // with a single argument.
            if (target is IDictionary && arguments.Length == 1)
                return ((IDictionary)target)[arguments[0]];
            if (target is IList && arguments.Length == 1)
                return ((IList)target)[ToIndices(arguments, 1)[0]];
            throw new ObjectDoesNotSupportPropertyOrMemberException();
        }

        private void SetDefault(object value, object target, object[] arguments)
        {
            var array = target as Array;
            if (array != null)
            {
                try
                {
                    // Zero arguments on an array fail the rank check in ToIndices, so assigning to
                    // a bare array raises subscript out of range.
                    array.SetValue(value, ToIndices(arguments, array.Rank));
                    return;
                }
                catch (IndexOutOfRangeException)
                {
                    throw new SubscriptOutOfRangeException();
                }
            }
            // Delegates have no assignable default, so unlike CallDefault they fall to the
            // default-member lookup and then the collection cases.
            if (target == null || target == VBScriptConstants.Nothing || IsPlainValue(target))
                throw new TypeMismatchException();
            string name = DefaultMemberName(target.GetType());
            if (name != null)
                SetMember(target, name, arguments, value);
            else if (target is IDictionary && arguments.Length == 1)
                ((IDictionary)target)[arguments[0]] = value;
            else if (target is IList && arguments.Length == 1)
                ((IList)target)[ToIndices(arguments, 1)[0]] = value;
            else
                throw new ObjectDoesNotSupportPropertyOrMemberException();
        }

        private object InvokeMember(object target, string name, object[] arguments)
        {
            Type type = target.GetType();
            // Properties are tried before methods and fields; a property whose index count differs
            // from the argument count is skipped unless it has no indexes.
            foreach (var property in type.GetProperties(MEMBER_FLAGS))
            {
                if (!string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase) || !property.CanRead)
                    continue;
                var indexParameters = property.GetIndexParameters();
                if (indexParameters.Length == arguments.Length)
                    return property.GetValue(target, BuildArguments(indexParameters, arguments));
                // A non-indexed property called with arguments is read and the arguments applied
                // to its value, so obj.Items(2) indexes the collection Items returns.
                if (indexParameters.Length == 0)
                    return CallDefault(property.GetValue(target, null), arguments);
            }

            // Candidates accept the argument count after optional and params parameters are taken
            // into account; one whose parameter count equals the argument count beats one that
            // relies on defaults or params, and ties go to the better Fit score.
            MethodInfo method = type.GetMethods(MEMBER_FLAGS)
                .Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName
                            && !m.IsGenericMethodDefinition && Accepts(m.GetParameters(), arguments.Length))
                .OrderByDescending(m => m.GetParameters().Length == arguments.Length)
                .ThenByDescending(m => Fit(m.GetParameters(), arguments))
                .FirstOrDefault();
            if (method != null)
                return Invoke(method, target, arguments);

            FieldInfo field = type.GetField(name, MEMBER_FLAGS);
            if (field != null)
                return arguments.Length == 0 ? field.GetValue(target) : CallDefault(field.GetValue(target), arguments);

            throw new ObjectDoesNotSupportPropertyOrMemberException(name);
        }

        private void SetMember(object target, string name, object[] arguments, object value)
        {
            Type type = target.GetType();
            foreach (var property in type.GetProperties(MEMBER_FLAGS))
            {
                if (!string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                    continue;
                var indexParameters = property.GetIndexParameters();
                // A writable property whose index count matches takes the value, converted to the
                // property's type.
                if (indexParameters.Length == arguments.Length && property.CanWrite)
                {
                    property.SetValue(target, ConvertTo(value, property.PropertyType), BuildArguments(indexParameters, arguments));
                    return;
                }
                // A non-indexed property assigned with arguments forwards the assignment into its
                // value, so obj.List(0) = x writes element 0 of the list.
                if (indexParameters.Length == 0 && arguments.Length > 0 && property.CanRead)
                {
                    SetDefault(value, property.GetValue(target, null), arguments);
                    return;
                }
            }
            FieldInfo field = type.GetField(name, MEMBER_FLAGS);
            // A field with no arguments is assigned directly, after conversion to its type.
            if (field != null && arguments.Length == 0)
            {
                field.SetValue(target, ConvertTo(value, field.FieldType));
                return;
            }
            // A field with arguments has the assignment applied to its current value, as with
            // properties above.
            if (field != null)
            {
                SetDefault(value, field.GetValue(target), arguments);
                return;
            }
            throw new ObjectDoesNotSupportPropertyOrMemberException(name);
        }

        private object Invoke(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                // Static methods get a null target; arguments are converted to the parameter types
                // first.
                return method.Invoke(method.IsStatic ? null : target, BuildArguments(method.GetParameters(), arguments));
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The exception thrown inside the called member is rethrown with its own stack
                // trace, so script error handling sees the member's exception rather than the
                // reflection wrapper; the following throw is never reached but ends the block.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static bool IsParamArray(ParameterInfo parameter)
        {
            return parameter.IsDefined(typeof(ParamArrayAttribute), false);
        }

        private static bool Accepts(ParameterInfo[] parameters, int count)
        {
            // A trailing params array takes any number of extra arguments, so only the upper bound
            // is lifted.
            bool paramArray = parameters.Length > 0 && IsParamArray(parameters[parameters.Length - 1]);
            int fixedCount = paramArray ? parameters.Length - 1 : parameters.Length;
            int required = parameters.Take(fixedCount).Count(p => !p.IsOptional);
            // For f(a, b = 1, params object[] rest), required is 1 and any count from 1 up is
            // accepted; without the params array, counts 1 and 2 are.
            return count >= required && (paramArray || count <= parameters.Length);
        }

        private static int Fit(ParameterInfo[] parameters, object[] arguments)
        {
            int score = 0;
            for (int i = 0; i < parameters.Length && i < arguments.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                // Parameters typed object always score, and a null argument scores only against
                // them; for arguments ("x", 3), M(string, int) scores 2 and M(int, int) scores 1.
                if (type == typeof(object) || (arguments[i] != null && type.IsInstanceOfType(arguments[i])))
                    score++;
            }
            return score;
        }

        private object[] BuildArguments(ParameterInfo[] parameters, object[] arguments)
        {
            var result = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                // For ref and out parameters the converted value is of the element type, not the
                // by-reference type.
                if (type.IsByRef)
                    type = type.GetElementType();
                if (i == parameters.Length - 1 && IsParamArray(parameters[i]))
                {
                    Type elementType = type.GetElementType();
                    // The trailing params array collects every argument from its position on; with
                    // four arguments and params at index 1 it holds arguments 1 to 3, and it is
                    // empty when there are none.
                    var rest = Array.CreateInstance(elementType, Math.Max(0, arguments.Length - i));
                    for (int j = i; j < arguments.Length; j++)
                        rest.SetValue(ConvertTo(arguments[j], elementType), j - i);
                    result[i] = rest;
                }
                else if (i < arguments.Length)
                    result[i] = ConvertTo(arguments[i], type);
                else
                    result[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : Type.Missing;
            }
            return result;
        }

        /// <summary>
        /// Converts a script value to the type a .NET member takes, with VBScript's conversions.
        /// </summary>
        internal object ConvertTo(object value, Type type)
        {
            // Values that already fit, and anything bound for object, are passed as they are.
            if (type == typeof(object) || (value != null && type.IsInstanceOfType(value)))
                return value;
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
                return value == null || value is DBNull ? null : ConvertTo(value, underlying);
            if (type == typeof(string))
                return value is DBNull ? null : STR(value);
            if (type == typeof(bool))
                return BOOL(value);
            if (type == typeof(DateTime))
                return DATE(value);
            // The number is rounded with Math.Round's default banker's rounding before becoming
            // the enum, so 2.5 gives 2.
            if (type.IsEnum)
                return Enum.ToObject(type, Convert.ToInt64(Math.Round(Convert.ToDouble(NUM(value), CultureInfo.InvariantCulture))));
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    // Convert.ChangeType throws OverflowException when the number does not fit the
                    // target, as 300 into a byte does; the script sees its own overflow error.
                    return Convert.ChangeType(NUM(value), type, CultureInfo.InvariantCulture);
                }
                catch (System.OverflowException)
                {
                    throw new VBScriptOverflowException();
                }
            }
            var array = value as Array;
            // Only one-dimensional arrays are converted, element by element, into a new array of
            // the target element type.
            if (type.IsArray && array != null && array.Rank == 1)
            {
                Type elementType = type.GetElementType();
                var converted = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                    converted.SetValue(ConvertTo(array.GetValue(i), elementType), i);
                return converted;
            }
            // Empty passed to a value-type parameter becomes that type's default instance.
            if (value == null && type.IsValueType)
                return Activator.CreateInstance(type);
            return value == VBScriptConstants.Nothing ? null : value;
        }

        internal int[] ToIndices(object[] arguments, int rank)
        {
            // The argument count must equal the array's rank.
            if (arguments.Length != rank)
                throw new SubscriptOutOfRangeException();
            var indices = new int[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
                indices[i] = Convert.ToInt32(Math.Round(Convert.ToDouble(NUM(arguments[i]), CultureInfo.InvariantCulture)));
            return indices;
        }

        private static string DefaultMemberName(Type type)
        {
            // Inherited attributes are included, so a default member set on a base class applies
            // to derived types.
            var attribute = (DefaultMemberAttribute)Attribute.GetCustomAttribute(type, typeof(DefaultMemberAttribute), true);
            return attribute?.MemberName;
        }
    }
}

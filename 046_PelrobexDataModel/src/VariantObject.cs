using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Data.Model
{
    /// <summary>
    /// An optimised data structure honouring the KL data types
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {Value}")]
    [JsonConverter(typeof(VariantObjectJsonConverter))]
    public class VariantObject : IEquatable<VariantObject>
    {
        #region Constructor

        /// <summary>
        /// Constructor accepting an object
        /// </summary>
        public VariantObject(object? o)
        {
            // Pattern order matters only for clarity here, since each case matches a single
            // runtime type. Null is stored as a string variant, so a null input never leaves the
            // type unset.
            switch (o)
            {
                case string s:
                    _type = _stringType;
                    _stringValue = s;
                    break;
                case null:
                    _type = _stringType;
                    _stringValue = null;
                    break;
                case decimal d:
                    _type = _decimalType;
                    _decimalValue = d;
                    break;
                // A double becomes a decimal variant. The cast throws OverflowException for NaN,
                // for infinity, and for values beyond the decimal range, roughly 7.9e28.
                case double d:
                    _type = _decimalType;
                    _decimalValue = (decimal)d;
                    break;
                case DateTime dt:
                    _type = _dateType;
                    _dateValue = dt;
                    break;
                case int i:
                    _type = _intType;
                    _intValue = i;
                    break;
                // A short widens to an int variant, so 5 as a short and 5 as an int compare equal.
                case short sh:
                    _type = _intType;
                    _intValue = sh;
                    break;
                // Any other type is rejected, including long, float and bool. The equality
                // operators and Equals rely on this throw to return false.
                default:
                    throw new ArgumentException("Invalid Type", "o");
            }
        }

        /// <summary>
        /// Constructor accepting a VariantObject - copies from the other instance
        /// </summary>
        public VariantObject(VariantObject o)
        {
            // Copies only the field that matches the type, and the other fields keep their
            // defaults. This keeps Equals and GetHashCode consistent with the source.
            _type = o.ValueType;
            if (ValueType == _stringType)
            {
                _stringValue = o._stringValue;
            }
            else if (ValueType == _decimalType)
            {
                _decimalValue = o._decimalValue;
            }
            else if (ValueType == _intType)
            {
                _intValue = o._intValue;
            }
            else if (ValueType == _dateType)
            {
                _dateValue = o._dateValue;
            }
        }

        /// <summary>
        /// Constructor accepting a string
        /// </summary>
        public VariantObject(string s)
        {
            // Parsing runs in the order int, decimal, date, text, so the narrowest numeric type
            // wins. For example "42" becomes int, "42.5" becomes decimal, and "2024-01-31" becomes
            // a date. Parsing uses the current culture. A null string fails every parse and is
            // stored as a null string variant.
            if (int.TryParse(s, out var i))
            {
                _type = _intType;
                _intValue = i;
            }
            else if (decimal.TryParse(s, out var d))
            {
                _type = _decimalType;
                _decimalValue = d;
            }
            else if (DateTime.TryParse(s, out var dt))
            {
                _type = _dateType;
                _dateValue = dt;
            }
            else // assume string!
            {
                _stringValue = s;
                _type = _stringType;
            }
        }

        /// <summary>
        /// Constructor accepting a decimal
        /// </summary>
        public VariantObject(decimal d)
        {
            _decimalValue = d;
            _type = _decimalType;
        }

        /// <summary>
        /// Constructor accepting a DateTime
        /// </summary>
        public VariantObject(DateTime dt)
        {
            _dateValue = dt;
            _type = _dateType;
        }

        /// <summary>
        /// Constructor accepting an Int
        /// </summary>
        public VariantObject(int i)
        {
            _intValue = i;
            _type = _intType;
        }

        /// <summary>
        /// Implicit conversions from int, decimal and date keep the type exactly. A string goes
        /// through the parsing constructor, so "7" turns into an int variant and not text.
        /// </summary>
        public static implicit operator VariantObject(decimal d) => new VariantObject(d);
        public static implicit operator VariantObject(int i) => new VariantObject(i);
        public static implicit operator VariantObject(DateTime dt) => new VariantObject(dt);
        public static implicit operator VariantObject(string s) => new VariantObject(s);
        /// <summary>
        /// Returns null for a null variant, and otherwise the fixed format from ToString.
        /// </summary>
        public static implicit operator string(VariantObject v) => v?.ToString();

        #endregion

        #region Properties

        /// <summary>
        /// The value
        /// </summary>
        public object Value
        {
            // Returns the value boxed, with its runtime type equal to ValueType.
            get
            {
                if (ValueType == _stringType) // string
                {
                    return _stringValue;
                }
                else if (ValueType == _decimalType) // decimal
                {
                    return _decimalValue;
                }
                else if (ValueType == _intType) // integer
                {
                    return _intValue;
                }
                else if (ValueType == _dateType) // date
                {
                    return _dateValue;
                }

                // Reached only if the type were not one of the four lookup types.
                return null;
            }
        }
        /// <summary>
        /// The type of object (Decimal, Int, DateTime or String)
        /// </summary>
        public Type ValueType { get => _type; }

        #endregion

        #region Overriden Operators

        /// <summary>
        /// Equality Opperator
        /// </summary>
        public static bool operator ==(VariantObject lhs, VariantObject rhs)
        {
            // A null lhs equals only a null rhs. Any exception from Equals counts as not equal.
            try
            {
                if (lhs is null) return rhs is null;
                return lhs.Equals(rhs);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Equality Opperator
        /// </summary>
        public static bool operator ==(VariantObject lhs, object rhs)
        {
            // A right side of a type the constructor rejects throws, and the catch makes the
            // result not equal. The right side is wrapped without parsing, so the boxed int 5
            // equals the variant 5, but the string "5" stays text here.
            try
            {
                var o = rhs as VariantObject ?? new VariantObject(rhs);
                return lhs.Equals(o);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Equality Opperator
        /// </summary>
        public static bool operator ==(VariantObject lhs, string rhs)
        {
            // The string is parsed, so a variant int 5 == "5" is true, while a variant holding the
            // text "5" compared with "5" is false.
            try
            {
                var o = new VariantObject(rhs);
                return lhs.Equals(o);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Inequality Operator
        /// </summary>
        public static bool operator !=(VariantObject lhs, VariantObject rhs)
        {
            // Mirrors ==: two nulls are equal, and a null lhs with a non-null rhs, or any other
            // exception, counts as not equal.
            try
            {
                if (lhs is null) return !(rhs is null);
                return !lhs.Equals(rhs);
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Inequality Operator
        /// </summary>
        public static bool operator !=(VariantObject lhs, object rhs)
        {
            try
            {
                var o = rhs as VariantObject ?? new VariantObject(rhs);
                return !lhs.Equals(o);
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Inequality Operator
        /// </summary>
        public static bool operator !=(VariantObject lhs, string rhs)
        {
            try
            {
                var o = new VariantObject(rhs);
                return !lhs.Equals(o);
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Override of the Equals method; wraps the other value in a variant and compares the contents.
        /// </summary>
        public override bool Equals(object other)
        {
            try
            {
                // A non-variant argument is wrapped without parsing. An unsupported type throws
                // and yields false.
                var vo = other as VariantObject ?? new VariantObject(other);
                return this.Equals(vo);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An override of ToString producing the value in a fixed format.
        /// </summary>
        public override string ToString()
        {
            // Decimals always show five decimal places, for example 1.5 gives "1.50000". Dates
            // show only the day, so time parts are dropped. Formatting uses the current culture.
            if (ValueType == _stringType) // string
            {
                return _stringValue;
            }
            else if (ValueType == _decimalType) // decimal
            {
                return _decimalValue.ToString(DEC_FMT);
            }
            else if (ValueType == _intType) // int
            {
                return _intValue.ToString();
            }
            else if (ValueType == _dateType) // date
            {
                return _dateValue.ToString(DATE_FMT);
            }

            return string.Empty;
        }

        public bool Equals(VariantObject other)
        {
            return AreValuesEqual(other);
        }

        /// <summary>
        /// Method for comparing the contents of the variant to another variant.
        /// Used primarily by == and Equals.
        /// </summary>
        /// <param name="other">The variant to be compared against the contents of this variant.</param>
        /// <returns>True if the values are equal.  False otherwise.</returns>
        private bool AreValuesEqual(VariantObject other)
        {
            // Values of different types never match, so int 5 and decimal 5.0 are not equal even
            // though they are numerically the same.
            if (other.ValueType != ValueType) // different - neither can be equal
                return false;

            if (ValueType == _stringType) // string type
            {
                return this._stringValue == other._stringValue;
            }
            else if (ValueType == _decimalType) // decimal or money
            {
                // Decimal equality ignores scale, so 1.0 equals 1.00.
                return this._decimalValue.Equals(other._decimalValue);
            }
            else if (ValueType == _intType) // int
            {
                return this._intValue.Equals(other._intValue);
            }
            else if (ValueType == _dateType) // date
            {
                return this._dateValue.Equals(other._dateValue);
            }

            return false;
        }

        #endregion

        /// <summary>
        /// GetHashCode override
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is built from the type and the boxed value, matching the type-first
            // equality rule.
            return HashCode.Combine(ValueType, Value);
        }

        #region Private Fields

        // lookup values for types
        private static readonly Type _decimalType = typeof(decimal);
        private static readonly Type _dateType = typeof(DateTime);
        private static readonly Type _intType = typeof(int);
        private static readonly Type _stringType = typeof(string);

        // formats
        private const string DEC_FMT = "0.00000";
        private const string DATE_FMT = "yyyy-MM-dd";

        private Type _type; // the type of value, which should be one of the four above

        private decimal _decimalValue; // a decimal value
        private string _stringValue; // a string value
        private DateTime _dateValue; // a date value
        private int _intValue; // an int value

        #endregion
    }

    /// <summary>
    /// Json conversion to and from VariantObject. Required as previous entries do not take the ValueType wrapper
    /// </summary>
    public class VariantObjectJsonConverter : JsonConverter<VariantObject>
    {
        /// <summary>
        /// Determines whether the specified type can be converted.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        ///   <c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType)
        {
            // Matches on the simple type name only, so any type named VariantObject qualifies,
            // whatever its namespace.
            return objectType.Name.ToString() == "VariantObject";
        }

        /// <summary>
        /// Writes the object as {"ValueType": "System.Int32", "Value": 5}. A string value is
        /// written as text, and null becomes an empty string. A date is written in the "o" format,
        /// for example "2024-01-31T13:45:00.0000000+01:00", which keeps its kind and fractions.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, VariantObject value, JsonSerializerOptions options)
        {
            // Start writing the JSON object
            writer.WriteStartObject();

            // Save the type for deserialisation
            var valueType = value.ValueType?.ToString() ?? "System.String";
            // The type name is written out, and Read uses it to keep decimals and strings as written.
            writer.WriteString(nameof(VariantObject.ValueType), valueType);

            // Save the data for deserialisation
            if (value.ValueType == typeof(string))
            {
                writer.WriteString(nameof(VariantObject.Value), value.Value?.ToString() ?? string.Empty);
            }
            else if (value.ValueType == typeof(decimal))
            {
                writer.WriteNumber(nameof(VariantObject.Value), (decimal)value.Value);
            }
            else if (value.ValueType == typeof(int))
            {
                writer.WriteNumber(nameof(VariantObject.Value), (int)value.Value);
            }
            else if (value.ValueType == typeof(DateTime))
            {
                writer.WriteString(nameof(VariantObject.Value), ((DateTime)value.Value).ToString("o"));
            }
            else
            {
                throw new JsonException("Unknown VariantType");
            }

            // Finish the JSON object
            writer.WriteEndObject();
        }

        /// <summary>
        /// A ValueType property read before Value keeps decimals and strings as written. Otherwise
        /// the JSON token kind and the string parsing decide the resulting type, so text such as
        /// "12" comes back as an int.
        /// </summary>
        public override VariantObject Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Check we've got our start object
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException("Expected StartObject token");

            // Returns null if the object has no Value property, or if the value is neither a
            // number nor a string, such as null or true.
            VariantObject value = null;
            string valueType = null;

            // Loop through the contents of the object
            while (reader.Read())
            {
                // If we've finished the JSON object, close out
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return value;
                }

                // Since the next token is the property name, we'll read that and then get the value
                var propValue = reader.GetString();
                // Moves to the property value. A nested object or array as a value would misalign
                // the loop, because only a single token is consumed.
                reader.Read();

                if (propValue == nameof(VariantObject.ValueType))
                {
                    valueType = reader.TokenType == JsonTokenType.String ? reader.GetString() : null;
                }

                // Check for the Value type
                if (propValue == nameof(VariantObject.Value))
                {
                    if (reader.TokenType == JsonTokenType.Number)
                    {
                        // A decimal ValueType keeps the decimal. Otherwise integers in the short or
                        // int range become int variants. Larger whole numbers and fractions become
                        // decimals. Doubles are used only beyond the decimal range, and converting
                        // them to a decimal then throws.
                        if (valueType == typeof(decimal).ToString() && reader.TryGetDecimal(out var typedDec))
                        {
                            value = new VariantObject(typedDec);
                        }
                        else if (reader.TryGetInt16(out var shortVal))
                        {
                            value = new VariantObject((int)shortVal);
                        }
                        else if (reader.TryGetInt32(out var intVal))
                        {
                            value = new VariantObject(intVal);
                        }
                        else if (reader.TryGetDecimal(out var decVal))
                        {
                            value = new VariantObject(decVal);
                        }
                        else if (reader.TryGetDouble(out var doubleVal))
                        {
                            value = new VariantObject(doubleVal);
                        }
                    }
                    else if (reader.TokenType == JsonTokenType.String)
                    {
                        value = valueType == typeof(string).ToString()
                            ? new VariantObject((object)reader.GetString())
                            : new VariantObject(reader.GetString());
                    }
                }
            }

            return value;
        }
    }
}

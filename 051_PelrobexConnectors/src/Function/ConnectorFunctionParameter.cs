/*
 * Describes one parameter of a connector function by name, type, optionality and default value,
 * and rejects types outside a fixed set of primitives, their arrays, byte arrays and object. The
 * type and the default value are left out of JSON.
 */
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors.Function
{
    public class ConnectorFunctionParameter
    {
        public ConnectorFunctionParameter(string name, Type type) : this(name, type, false, null)
        {

        }
        /// <summary>
        /// Deserialisation path: it takes just the name and the optional flag, leaves Type null and
        /// skips the type check.
        /// </summary>
        [JsonConstructor]
        internal ConnectorFunctionParameter(string name, bool isOptional)
        {
            Name = name;
            IsOptional = isOptional;
            Type = null;
        }
        public ConnectorFunctionParameter(string name, Type type, bool isOptional, object optionalValue)

        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            Name = name;
            Type = type;
            IsOptional = isOptional;
            OptionalValue = optionalValue;

            CheckType();

        }
        public string Name { get; private set; }

        [JsonIgnore]
        public Type Type { get; private set; }
        public bool IsOptional { get; private set; }

        [JsonIgnore]
        public object OptionalValue { get; private set; }

        private void CheckType()
        {
            ExceptionExtensions.Check<ConnectorFunctionException>(_allowedTypes.Contains(Type), ConnectorsRsrc.CONNECTOR_FUN_PARAM_TYPE_NOT_SUPPORTED, Name, Type.Name);
        }
        /// <summary>
        /// Types are matched exactly, so nullable forms such as int?, other numerics such as
        /// double, and generic lists are rejected.
        /// </summary>
        private static HashSet<Type> _allowedTypes = new HashSet<Type>() { typeof(string), typeof(String[]), typeof(Boolean), typeof(bool[]), typeof(DateTime), typeof(DateTime[]), typeof(Int32), typeof(Int32[]), typeof(Int64), typeof(Int64[]), typeof(Decimal), typeof(Decimal[]), typeof(byte[]), typeof(object), typeof(object[]) };

    }
}

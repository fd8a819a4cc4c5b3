/*
 * Describes one connector function parameter by its name, its type and whether it is optional with
 * a default value. Construction rejects a null or empty name, a null type, and any type outside a
 * fixed set of scalar and array types. Only Name and IsOptional take part in data-contract
 * serialisation; Type and the default value are left out.
 */
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Function
{
  [DataContract]
  public class ConnectorFunctionParameter
  {
    #region Public

    /// <summary>
    /// This constructor makes a required parameter with no default value.
    /// </summary>
    public ConnectorFunctionParameter(string name, Type type) : this(name, type, false, null)
    {

    }

    public ConnectorFunctionParameter(string name, Type type, bool isOptional, object optionalValue)
    {
      if (String.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      this.Name = name;
      this.Type = type;
      this.IsOptional = isOptional;
      this.OptionalValue = optionalValue;
      // The type check runs after every property is set, so its error message can include both the
      // parameter name and the type name.
      CheckType();
    }

    [DataMember] public string Name { get; private set; }
    [IgnoreDataMember] public Type Type { get; private set; }
    [DataMember] public bool IsOptional { get; private set; }
    [IgnoreDataMember] public object OptionalValue { get; private set; }
    #endregion

    #region Private
    /// <summary>
    /// Types must match exactly, because HashSet.Contains compares Type identity. Nullable forms
    /// such as int?, derived types and array types not listed here, such as long?[], are rejected.
    /// object and object[] accept any argument.
    /// </summary>
    static HashSet<Type> _allowedTypes = new HashSet<Type> { typeof(string), typeof(string[]),
                                                               typeof(bool), typeof(bool[]),
                                                               typeof(DateTime), typeof(DateTime[]),
                                                               typeof(int), typeof(int[]), typeof(Int64), typeof(Int64[]),
                                                               typeof(decimal), typeof(decimal[]),
                                                               typeof(byte[]),
                                                               typeof(object), typeof(object[])
    };

    private void CheckType()
    {
      ExceptionExtensions.Check<ConnectorFunctionException>(_allowedTypes.Contains(Type), ConnectorsRsrc.CONNECTOR_FUN_PARAM_TYPE_NOT_SUPPORTED, Name, Type.Name);
    }
    #endregion
  }
}

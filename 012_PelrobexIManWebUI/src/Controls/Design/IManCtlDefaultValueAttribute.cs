using System;
using System.ComponentModel;

namespace Pelrobex.IManWebUI.Controls.Design
{
  /// <summary>
  /// Default value attribute whose value is a resource key, looked up and converted to the property type on first use.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  internal sealed class IManCtlDefaultValueAttribute : DefaultValueAttribute
  {
    private readonly Type _type;
    private bool _isLocalized;
    
    internal IManCtlDefaultValueAttribute(string value)
      : base(value)
    {

    }

    internal IManCtlDefaultValueAttribute(Type type, string value)
      : base(value)
    {
      _type = type;
    }

    public override object TypeId
    {
      get { return typeof (IManCtlDefaultValueAttribute); }
    }

    public override object Value
    {
      get
      {
        // Lookup and conversion run once; after that the stored result is returned. A null or
        // empty key leaves the flag unset, and the key itself is returned.
        if (!_isLocalized)
        {
          var defValue = ((string) base.Value);

          if (!string.IsNullOrEmpty(defValue))
          {
            object resource = Resources.ResourceManager.GetString(defValue);
            if (_type != null)
            {
              //The default value is not neccesarily castable yet, in this case we convert and if the cast doesn't work we give up and set it to null.
              try
              {
                // Only NotSupportedException is caught. Any other converter error reaches the
                // caller, and nothing is stored.
                resource = TypeDescriptor.GetConverter(_type).ConvertFromInvariantString((string)resource);
              }
              catch (NotSupportedException)
              {
                resource = null;
              }
            }
            SetValue(resource);
            _isLocalized = true;
          }
        }

        return base.Value;
      }
    }
  }
}

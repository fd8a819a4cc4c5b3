using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A configuration setting (application config option or registry value) is missing or
    /// cannot be read.
    /// </summary>
    [Serializable]
    public class MissingConfigSettingException : Exception
    {
        public MissingConfigSettingException(string setting)
            : this(setting, null)
        {
        }

        public MissingConfigSettingException(string setting, Exception inner)
            : base("The configuration setting '" + setting + "' is missing or cannot be read.", inner)
        {
        }

        protected MissingConfigSettingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

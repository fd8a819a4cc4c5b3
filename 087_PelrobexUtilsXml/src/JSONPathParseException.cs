using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// Raised by JSONParser and its lexer for a path that does not parse.
    /// </summary>
    [Serializable]
    public class JSONPathParseException : Exception
    {
        public JSONPathParseException(string message)
            : base(message)
        {
        }

        protected JSONPathParseException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}

/*
 * Raised for failures while reading, converting or writing Sage 50 data, such as an unknown field
 * name or a value a field rejects. The protected constructor lets an instance be rebuilt from
 * serialized data.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Sage50
{
    [Serializable, ComVisible(false)]
    public class Sage50ImportException : Exception, ISerializable
    {
        #region Construction
        public Sage50ImportException(string message)
            : base(message)
        {
        }

        public Sage50ImportException(string message, Exception inner) :
            base(message, inner)
        {
        }

        protected Sage50ImportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion
    }
}

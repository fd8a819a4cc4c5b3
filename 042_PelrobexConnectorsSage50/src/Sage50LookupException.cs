/*
 * Raised by lookups when the named Sage 50 object can't be created or isn't a supported type, when
 * a required search field is missing, or when a mandatory lookup finds nothing. The protected
 * constructor lets an instance be rebuilt from serialized data.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Sage50
{
    [Serializable, ComVisible(false)]
    public class Sage50LookupException : Exception, ISerializable
    {
        #region Construction
        public Sage50LookupException(string message)
            : base(message)
        {
        }

        public Sage50LookupException(string message, Exception inner) :
            base(message, inner)
        {
        }

        protected Sage50LookupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion
    }
}

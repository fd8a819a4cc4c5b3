/*
 * Exception thrown by Sage50Lookup when a required lookup finds no matching record; the protected
 * constructor lets serialization rebuild it.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.Sage50
{
    [Serializable, ComVisible(false)]
    public class Sage50LookupException : Exception
    {

        public Sage50LookupException(string message)
            : base(message)
        {
        }

        public Sage50LookupException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected Sage50LookupException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}

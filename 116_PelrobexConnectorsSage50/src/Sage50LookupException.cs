/*
 * Exception thrown by Sage50Lookup when a lookup that must return a value finds no match. The
 * protected constructor supports deserialization, and ComVisible(false) keeps the type out of COM.
 */
namespace Pelrobex.Connectors.Sage50
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable, ComVisible(false)]
    public class Sage50LookupException : Exception, ISerializable
    {
        public Sage50LookupException(string message) : base(message)
        {
        }

        public Sage50LookupException(string message, Exception inner) : base(message, inner)
        {
        }

        protected Sage50LookupException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

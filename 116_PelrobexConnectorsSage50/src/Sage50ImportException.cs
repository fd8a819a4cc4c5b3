/*
 * Exception type the connector throws for Sage import, read, write and reference failures; the
 * protected constructor supports serialization, and the type is hidden from COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Sage50
{
    [Serializable]
    [ComVisible(false)]
    public class Sage50ImportException : Exception, ISerializable
    {
        #region Constructors

        public Sage50ImportException(string message) : base(message) { }
        public Sage50ImportException(string message, Exception inner) : base(message, inner) { }

        protected Sage50ImportException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}

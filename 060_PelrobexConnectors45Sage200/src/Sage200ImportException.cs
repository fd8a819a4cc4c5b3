using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Serializable, with the protected serialization constructor below, so the exception can be
    /// serialized across application domain or remoting boundaries.
    /// </summary>
    [Serializable]
    public class Sage200ImportException : Exception
    {
        #region Constructors

        public Sage200ImportException(string message)
            : base(message)
        {
        }

        public Sage200ImportException(string message, Exception inner)
            : base(message, inner)
        {
        }


        /// <summary>
        /// Initialises the exception from serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param><param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected Sage200ImportException(SerializationInfo info, 
                                           StreamingContext context) :
            base(info, context) { }

        #endregion
    }
}

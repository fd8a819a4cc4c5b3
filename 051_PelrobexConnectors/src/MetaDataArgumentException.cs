using System;
using System.Runtime.Serialization;
namespace Pelrobex.Connectors
{
    /// <summary>
    /// An exception raised when the meta data document is missing a required value.
    /// </summary>
    [Serializable]
    public class MetaDataArgumentException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the error message</param>
        public MetaDataArgumentException(string message) : base(message) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the error message</param>
        /// <param name="inner">an inner exception</param>
        public MetaDataArgumentException(string message, Exception inner) : base(message, inner) { }

        /// <summary>   
        /// Serialization
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected MetaDataArgumentException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

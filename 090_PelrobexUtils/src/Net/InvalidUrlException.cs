// ------------------------------------------------------------------------------------------------
// <summary>
//   Defines the InvalidUrlException type.
// </summary>
// ------------------------------------------------------------------------------------------------
namespace Pelrobex.Utils.Net
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an InvalidUrlException exception. This occurs when the passed url fails validation.
    /// </summary>
    [Serializable]
    public class InvalidUrlException : Exception, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidUrlException"/> class.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        public InvalidUrlException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidUrlException"/> class.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        /// <param name="inner">The inner exception that was thrown if any.</param>
        public InvalidUrlException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="InvalidUrlException"/> class.
        /// </summary>
        /// <param name="info">Serialized info about the exception.</param>
        /// <param name="context">Serialized context information about the exception.</param>
        protected InvalidUrlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets an object reprenting this class represented as a <see cref="SerializationInfo"/> instance.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The context.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Nothing extra is stored, so the base serialisation data is enough.
            base.GetObjectData(info, context);
        }
    }
}

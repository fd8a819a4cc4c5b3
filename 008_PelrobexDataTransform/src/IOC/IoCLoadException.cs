/*
 * Exception thrown by the factories in this namespace when a registered component fails to be
 * created; internal, with the standard constructors.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    class IoCLoadException : Exception
    {
        public IoCLoadException(string message) : base(message)
        {
        }

        public IoCLoadException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor that goes with the Serializable attribute.
        /// </summary>
        protected IoCLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

/*
 * A general serializable exception for IO controller failures, with the three usual constructors:
 * message only, message with inner exception, and the protected one used during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.IOControllers
{
    [Serializable]
    class IOControllerException : Exception
    {
        public IOControllerException(string message)
            : base(message)
        {
        }

        public IOControllerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected IOControllerException(
          SerializationInfo info,
          StreamingContext context)
          : base(info, context)
        {
        }

    }
}

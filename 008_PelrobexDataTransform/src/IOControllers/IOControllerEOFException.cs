/*
 * Marks that an IO controller has no more data: the HTTP adapter throws it when fetch is called
 * again after its single fetch, before a reset or new read context.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.IOControllers
{
    [Serializable]
    class IOControllerEOFException : Exception
    {
        public IOControllerEOFException(string message)
            : base(message)
        {
        }

        public IOControllerEOFException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected IOControllerEOFException(
          SerializationInfo info,
          StreamingContext context)
          : base(info, context)
        {
        }

    }
}

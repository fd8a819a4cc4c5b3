/*
 * Signals that the body for an HTTP read request could not be loaded or field-substituted;
 * GetRequestBodyForFetch wraps any such failure in it, passing only the message text.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.IOControllers
{
    [Serializable]
    class HttpIOControllerBodyFetchException : Exception
    {
        public HttpIOControllerBodyFetchException(string message)
            : base(message)
        {
        }

        public HttpIOControllerBodyFetchException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected HttpIOControllerBodyFetchException(
          SerializationInfo info,
          StreamingContext context)
          : base(info, context)
        {
        }

    }
}

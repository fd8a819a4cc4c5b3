/*
 * Reports that the first fetch URL could not be worked out; GetFirstFetchUrl wraps any script
 * evaluation or field substitution failure in it, with the URL and message.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.IOControllers
{
    [Serializable]
    class IOControllerEvaluationException : Exception
    {
        public IOControllerEvaluationException(string message)
            : base(message)
        {
        }

        public IOControllerEvaluationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected IOControllerEvaluationException(
          SerializationInfo info,
          StreamingContext context)
          : base(info, context)
        {
        }

    }
}

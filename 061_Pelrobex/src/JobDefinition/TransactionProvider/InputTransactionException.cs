/*
 * Exception raised while obtaining an input transaction, for example when a parent transform
 * yields no transaction or reports an error status; it is serializable and has the usual
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition.TransactionProvider
{
    [Serializable]
    public class InputTransactionException : Exception
    {
        public InputTransactionException(string message) : base(message)
        {
        }

        public InputTransactionException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, used by the serialization pattern that applies to
        /// exceptions marked Serializable.
        /// </summary>
        protected InputTransactionException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}

/*
 * Exception type for failed transaction moves. It adds no members and passes the message, inner
 * exception or serialization data straight to the Exception base constructors.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class TransactionMoveException : Exception
    {
        public TransactionMoveException(string message)
            : base(message)
        { }

        public TransactionMoveException(string message, Exception inner)
            : base(message, inner)
        { }

        protected TransactionMoveException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}

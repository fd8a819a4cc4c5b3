/*
 * Exception thrown by the select-side code when preparing or running a query fails, for example a
 * binary field in a where clause or an error during execution.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Db
{
    [Serializable]
    class DbParameterException : Exception
    {
        public DbParameterException(string message) : base(message)
        {
        }

        public DbParameterException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DbParameterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

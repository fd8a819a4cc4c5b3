/*
 * Exception built by ExceptionParser.GenerateException from the message text it extracts, with the
 * original exception kept as inner. It shares the namespace GenerateAccpacError checks.
 */
using System;

namespace Pelrobex.Connectors45.Sage300
{
    [Serializable]
    public class Sage300ConnectorException : Exception
    {
        public Sage300ConnectorException(string message)
            : base(message)
        {
        }

        public Sage300ConnectorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected Sage300ConnectorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}

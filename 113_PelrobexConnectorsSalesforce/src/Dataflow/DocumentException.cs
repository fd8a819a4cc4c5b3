/*
 * Exception type for document upload failures that serialises through the base Exception data. One
 * constructor flattens an AggregateException into a single message.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    [Serializable]
    public class DocumentException : Exception, ISerializable
    {
        public DocumentException(AggregateException aggregateException) : this(ParseAggregate(aggregateException))
        { }

        public DocumentException(string message) : base(message)
        { }

        public DocumentException(string message, Exception inner) : base(message, inner) { }
        protected DocumentException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Each inner exception becomes one line, "TypeName: message", and the lines are joined
        /// with newlines. For example, two inner failures give a two-line message, and an empty
        /// InnerExceptions list gives an empty string.
        /// </summary>
        private static string ParseAggregate(AggregateException aggregateException)
        {
            return string.Join("\n", aggregateException.InnerExceptions.Select(s => s.GetType().ToString() + ": " + s.Message));
        }
    }
}

/*
 * Exception for an invalid XPath expression. Its constructors set message and inner exception, and
 * its serialization constructor and GetObjectData pass straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class InvalidXPathExpressionException : Exception, ISerializable
    {
        public InvalidXPathExpressionException(string message) : base(message) { }
        public InvalidXPathExpressionException(string message, Exception inner) : base(message, inner) { }
        protected InvalidXPathExpressionException(SerializationInfo info, StreamingContext context) :  base(info, context) { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

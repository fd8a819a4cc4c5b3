using System;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// an exception thrown when iterator has moved accordged to the group property.
    /// </summary>
    [Serializable]
    public class InvalidIteratorMoveException : Exception
    {
        public InvalidIteratorMoveException(string message) : base(message)
        {
        }

        public InvalidIteratorMoveException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidIteratorMoveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Raised when a steppable IO controller cannot move to a record.
    /// </summary>
    [Serializable]
    public class SteppableIOControllerException : Exception
    {
        public SteppableIOControllerException(string message) : base(message) {}
        public SteppableIOControllerException(string message, Exception inner) : base(message, inner) { }
        protected SteppableIOControllerException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Transform data exception class
    /// </summary>
    [Serializable]
    public class TransformDataException : Exception
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="message"></param>
        public TransformDataException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public TransformDataException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Serialization CTOR
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TransformDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Workflow exceptions are thrown when workflow related issues occur.
    /// </summary>
    [Serializable]
    public class WorkflowException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public WorkflowException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public WorkflowException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected WorkflowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}

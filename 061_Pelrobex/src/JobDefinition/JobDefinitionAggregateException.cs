using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    ///     Thrown when a set of considered operations on a job definition could not be completed.
    /// </summary>
    [Serializable]
    public class JobDefinitionAggregateException : Exception, ISerializable
    {
        /// <summary>
        /// Key for the inner exception list; it must match in GetObjectData and the deserialising
        /// constructor.
        /// </summary>
        private const string SERIALIZE_INNER_EXCEPTIONS = "innerExs";

        /// <summary>
        ///     Initializes a new instance of the <see cref="JobDefinitionAggregateException"/> class.
        /// </summary>
        /// <param name="message">
        ///     User-displayable message contextualizing the exception.
        /// </param>
        public JobDefinitionAggregateException(string message) : base(message) {
            // Starts with an empty list so callers can add inner exceptions without a null check.
            this.InnerExceptions = new List<JobDefinitionException>();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="JobDefinitionAggregateException"/> class with the specified message and inner exceptions.
        /// </summary>
        /// <param name="message">
        ///     User-displayable message contextualizing the exception;
        /// </param>
        /// <param name="innerExceptions">
        ///     Set of exceptions associated with this aggregate exception.
        /// </param>
        public JobDefinitionAggregateException(string message, List<JobDefinitionException> innerExceptions) : base(message)
        {
            // The caller's list is kept as given, not copied, so later changes to it show through.
            this.InnerExceptions = innerExceptions;
        }

        /// <inheritdoc cref="JobDefinitionAggregateException(string, List{JobDefinitionException})"/>
        public List<JobDefinitionException> InnerExceptions { get; }

        /// <inheritdoc cref="ISerializable.GetObjectData(SerializationInfo, StreamingContext)"/>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_INNER_EXCEPTIONS, this.InnerExceptions);
        }

        protected JobDefinitionAggregateException (SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.InnerExceptions = (List<JobDefinitionException>)info.GetValue(SERIALIZE_INNER_EXCEPTIONS, typeof(List<JobDefinitionException>));
        }
    }
}

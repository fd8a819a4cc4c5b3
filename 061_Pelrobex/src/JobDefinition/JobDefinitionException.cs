using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    ///     Thrown when an operation on a job definition could not be completed.
    /// </summary>
    [Serializable]
    public class JobDefinitionException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="JobDefinitionException"/> class.
        /// </summary>
        /// <param name="message">
        ///     User-displayable message contextualizing the exception;
        /// </param>
        public JobDefinitionException(string message) : base(message) { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="JobDefinitionException"/> class.
        /// </summary>
        /// <param name="message">
        ///     User-displayable message contextualizing the exception;
        /// </param>
        /// <param name="inner">
        ///     The originating exception;
        /// </param>
        public JobDefinitionException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        ///     A validation finding of the given severity.
        /// </summary>
        public JobDefinitionException(string message, eValidationSeverity severity) : base(message)
        {
            Severity = severity;
        }

        /// <summary>
        ///     Error, unless the exception reports a validation warning.
        /// </summary>
        public eValidationSeverity Severity { get; } = eValidationSeverity.eValidationSeverityError;

        /// <summary>
        /// Required so the exception can be rebuilt when serialised, as the aggregate exception
        /// stores these in a list.
        /// </summary>
        protected JobDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

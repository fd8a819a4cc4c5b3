/*
 * Defines an exception for a job definition that could not be deleted, with the usual message and
 * inner-exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.IManWebUI.Design
{
    [Serializable]
    public class CouldNotDeleteJobDefinitionException : Exception
    {

        public CouldNotDeleteJobDefinitionException() { }
        public CouldNotDeleteJobDefinitionException(string message) : base(message) { }
        public CouldNotDeleteJobDefinitionException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The serialization constructor rebuilds the exception from SerializationInfo and goes
        /// with the [Serializable] attribute on the class.
        /// </summary>
        protected CouldNotDeleteJobDefinitionException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }

    }
}

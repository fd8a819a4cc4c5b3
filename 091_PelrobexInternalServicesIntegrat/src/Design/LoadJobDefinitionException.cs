/*
 * Declares four exception types that carry only a message and an optional inner cause. None adds
 * fields or behaviour, so callers can tell these failures apart only by catching the specific
 * type.
 */
using System;

namespace Pelrobex.InternalServices.Integration.Design
{
    public class CouldNotLoadJobDefinitionException : Exception
    {
        public CouldNotLoadJobDefinitionException(string message): base(message)
        {}
        /// <summary>
        /// Keeps the underlying exception as InnerException, so its stack trace survives when a
        /// lower-level failure is rethrown as this type.
        /// </summary>
        public CouldNotLoadJobDefinitionException(string message, Exception inner) : base(message, inner)
        { }
    }
    
    public class CouldNotAddJobDefinitionException : Exception
    {
        public CouldNotAddJobDefinitionException(string message) : base(message)
        { }
        public CouldNotAddJobDefinitionException(string message, Exception inner) : base(message, inner)
        { }
    }
    
    /// <summary>
    /// Derives straight from Exception rather than from CouldNotAddJobDefinitionException, so a
    /// catch for that type does not also catch this one.
    /// </summary>
    public class JobDefinitionAlreadyExistsException : Exception
    {
        public JobDefinitionAlreadyExistsException(string message) : base(message)
        { }
        public JobDefinitionAlreadyExistsException(string message, Exception inner) : base(message, inner)
        { }
    }
    
    public class CouldNotDeleteJobDefinitionException : Exception
    {
        public CouldNotDeleteJobDefinitionException(string message) : base(message)
        { }
        public CouldNotDeleteJobDefinitionException(string message, Exception inner) : base(message, inner)
        { }
    }
}

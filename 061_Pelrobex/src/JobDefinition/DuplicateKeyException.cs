/*
 * Defines the job-definition exception for duplicate keys; its message, inner-exception and
 * serialization constructors all pass straight through to JobDefinitionException.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class DuplicateKeyException : JobDefinitionException
    {
        public DuplicateKeyException(string message) : base(message) { }
        public DuplicateKeyException(string message, Exception inner) : base(message, inner) { }

        protected DuplicateKeyException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}

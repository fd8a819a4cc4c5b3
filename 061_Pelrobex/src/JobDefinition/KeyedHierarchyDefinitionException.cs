/*
 * Exception raised for keyed-hierarchy validation errors. KeyedTransformValidator collects
 * instances in an error list, and the protected constructor supports serialisation.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class KeyedHierarchyDefinitionException : JobDefinitionException, ISerializable
    {
        public KeyedHierarchyDefinitionException(string message) : base(message) { }
        public KeyedHierarchyDefinitionException(string message, Exception inner) : base(message, inner) { }
        protected KeyedHierarchyDefinitionException(
            SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

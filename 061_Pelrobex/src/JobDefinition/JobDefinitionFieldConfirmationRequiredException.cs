using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    ///     Thrown when a particular operation on a job definition requires confirmation from the user to add or remove fields.
    /// </summary>
    [Serializable]
    public class JobDefinitionFieldConfirmationRequiredException : Exception, ISerializable
    {
        /// <summary>
        /// Keys under which the field lists are stored when serialised; they must match between
        /// GetObjectData and the deserialising constructor.
        /// </summary>
        private const string SERIALIZE_ADDABLE_MISSING = "addableMissing";
        private const string SERIALIZE_REMOVABLE_EXTRAS = "removableExtras";

        /// <summary>
        ///     Initialises a new instance of the <see cref="JobDefinitionFieldConfirmationRequiredException"/> class.
        /// </summary>
        /// <param name="message">
        ///     User-displayable message contextualising these fields.
        /// </param>
        /// <param name="addableMissing">
        ///     Set of fields required for the associated operation, but which are missing from the job definition.
        /// </param>
        /// <param name="removableExtras">
        ///     Set of fields defined in the job definition, but which are unnecessary for the associated operation.
        /// </param>
        public JobDefinitionFieldConfirmationRequiredException(
            string message,
            IReadOnlyList<AddableMissingField> addableMissing,
            IReadOnlyList<RemovableExtraField> removableExtras
        ) : base(message)
        {
            this.AddableMissing = addableMissing;
            this.RemovableExtras = removableExtras;
        }

        /// <inheritdoc cref="JobDefinitionFieldConfirmationRequiredException(string, IReadOnlyList{AddableMissingField},IReadOnlyList{RemovableExtraField})"/>
        public IReadOnlyList<AddableMissingField> AddableMissing { get; }

        /// <inheritdoc cref="JobDefinitionFieldConfirmationRequiredException(string, IReadOnlyList{AddableMissingField},IReadOnlyList{RemovableExtraField})"/>
        public IReadOnlyList<RemovableExtraField> RemovableExtras { get; }

        /// <inheritdoc cref="ISerializable.GetObjectData(SerializationInfo, StreamingContext)"/>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Copied into concrete lists so the serialised form does not depend on the runtime
            // type behind the read-only list; a null list would throw here.
            info.AddValue(SERIALIZE_ADDABLE_MISSING, new List<AddableMissingField>(this.AddableMissing));
            info.AddValue(SERIALIZE_REMOVABLE_EXTRAS, new List<RemovableExtraField>(this.RemovableExtras));
        }

        protected JobDefinitionFieldConfirmationRequiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The stored lists are cast back to List, which satisfies the read-only list
            // properties.
            this.AddableMissing = (List<AddableMissingField>)info.GetValue(SERIALIZE_ADDABLE_MISSING, typeof(List<AddableMissingField>));
            this.RemovableExtras = (List<RemovableExtraField>)info.GetValue(SERIALIZE_REMOVABLE_EXTRAS, typeof(List<RemovableExtraField>));
        }
    }
}

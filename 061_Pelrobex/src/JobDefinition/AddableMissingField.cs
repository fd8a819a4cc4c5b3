/*
 * Immutable description of a field on a parent record, identified by name, hash and type, and
 * linked to the id of a child record. The constructor sets every value, and all properties are
 * read-only.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class AddableMissingField
    {
        public AddableMissingField(string childRecordId, string parentRecordId, string parentFieldName, string parentFieldHash,
            IntManFieldTypeEnum parentFieldType)
        {
            ChildRecordId = childRecordId;
            ParentRecordId = parentRecordId;
            ParentFieldName = parentFieldName;
            ParentFieldHash = parentFieldHash;
            ParentFieldType = parentFieldType;
        }

        public string ChildRecordId { get; }

        public string ParentRecordId { get; }

        public string ParentFieldName { get; }

        public string ParentFieldHash { get; }

        public IntManFieldTypeEnum ParentFieldType { get; }
    }
}

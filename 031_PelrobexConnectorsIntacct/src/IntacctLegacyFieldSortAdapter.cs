/*
 * Gives the Intacct connector a table adapter whose only usable parts are the sort capability and
 * the field sort definition. IsSortable is true, and FieldSort orders fields by a "fieldOrder"
 * value typed as a long integer. Every other member, including both implementations of
 * SupportedIOControllers, throws NotImplementedException. Callers can therefore use this adapter
 * only to ask whether and how fields are sorted, and not for record or field revisions, attribute
 * handling or parent connection.
 */
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Data;

namespace Pelrobex.Connectors.Intacct
{
    /// <summary>
    /// Internal to the connector assembly. Code that holds it as an ITransformTableAdapter must
    /// limit itself to IsSortable and FieldSort.
    /// </summary>
    internal class IntacctLegacyFieldSortAdapter : ITransformTableAdapter
    {
        /// <summary>
        /// Fixed at true and not settable, so this adapter always reports its records as sortable.
        /// </summary>
        public bool IsSortable { get; } = true;
        /// <summary>
        /// Public property reached through a class-typed reference. It throws on read, just like
        /// the explicit implementation below.
        /// </summary>
        public IOControllerType[] SupportedIOControllers => throw new NotImplementedException();

        /// <summary>
        /// The expression body builds a new sort object on every read. The sort key is the
        /// "fieldOrder" value, compared as a long integer rather than as text.
        /// </summary>
        public TransformRecordFieldSort FieldSort => new TransformRecordFieldSort("fieldOrder", IntManFieldTypeEnum.eLongInt);

        /// <summary>
        /// Explicit interface implementation, which is the one reached through an
        /// ITransformTableAdapter reference. It also throws, so the supported controller types
        /// cannot be queried from this adapter.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers => throw new NotImplementedException();

        /// <summary>
        /// All revision members from here down throw, so any rename, retype, delete or add request
        /// routed to this adapter raises NotImplementedException before any change is made.
        /// </summary>
        public TransformRecordField AddField(string recordId, RecordRevision revision)
        {
            throw new NotImplementedException();
        }

        public TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            throw new NotImplementedException();
        }

        public bool AutoAddRecordToTransform(string parentRecordId)
        {
            throw new NotImplementedException();
        }

        public object CastAttributeToType(string field, object value)
        {
            throw new NotImplementedException();
        }

        public void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public List<string> GetDefaultAttributes()
        {
            throw new NotImplementedException();
        }

        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            throw new NotImplementedException();
        }

        public List<string> GetFieldMapFields()
        {
            throw new NotImplementedException();
        }

        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDef, string recordId)
        {
            throw new NotImplementedException();
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            throw new NotImplementedException();
        }

        public List<string> InputFieldKeyAttributes()
        {
            throw new NotImplementedException();
        }

        public bool IsValidAttribute(string attribName, object value)
        {
            throw new NotImplementedException();
        }

        public void OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotImplementedException();
        }

        public void RenameRecord(RecordRevision revision)
        {
            throw new NotImplementedException();
        }

        public bool RequiresParentRecordFieldList(string recordId)
        {
            throw new NotImplementedException();
        }

        public bool SupportsRenamableFields(string recordId)
        {
            throw new NotImplementedException();
        }

        public bool SupportsRenamableRecords()
        {
            throw new NotImplementedException();
        }

        public bool SupportsSelectableFields(string recordId)
        {
            throw new NotImplementedException();
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            throw new NotImplementedException();
        }

        public List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both TryConnectParent overloads and TryRemoveParent throw, so this adapter cannot take
        /// part in linking a transform to a parent definition.
        /// </summary>
        public RevisionList TryConnectParent(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory)
        {
            throw new NotImplementedException();
        }

        public RevisionList TryConnectParent(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory, bool confirmAddMissingFields, bool confirmRemoveExtraFields = false)
        {
            throw new NotImplementedException();
        }

        public RevisionList TryRemoveParent()
        {
            throw new NotImplementedException();
        }
    }
}

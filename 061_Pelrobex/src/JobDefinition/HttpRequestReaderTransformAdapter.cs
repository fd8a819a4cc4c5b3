/*
 * Builds and maintains a flat record definition for a read transform whose fields come from an
 * incoming HTTP listener request. Field names are taken from a transposer over the context
 * factory's current request. CreateFieldsInRecordDefinition turns each name into a string field
 * flagged for import, either in a standalone record or in the transform's own record.
 * GenerateDifferenceList refreshes the factory first. It then either seeds an empty transform and
 * reports that no definition existed, or compares the stored top record with the current field
 * names. The fixed-answer members tell the field map what it may show and edit for this reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Data.Transform.HttpListener;
using Pelrobex.JobDefinition.TransactionProvider;

namespace Pelrobex.JobDefinition
{
    class HttpRequestReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        /// <summary>
        /// Source of the listener context that FieldNames reads; GenerateDifferenceList refreshes
        /// it before any comparison.
        /// </summary>
        private readonly IHttpListenerContextFactory _contextFactory;

        public IOControllerType[] SupportedIOControllers { get; } = new IOControllerType[] { IOControllerType.eHttpListenerController };

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles { get; } = new List<eInputReaderHeirarchyType>() { eInputReaderHeirarchyType.eInputReaderHeirarchyFlat };

        public HttpRequestReaderTransformAdapter(TransformDefinition transformDefinition, IHttpListenerContextFactory contextFactory, IInputTransactionProvider transactionProvider)
            : base(transformDefinition, null)
        {
            this._contextFactory = contextFactory;
        
        }

        #region overrides

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            
        }

        public bool IsValidAttribute(string attribName, Object value)
        {

            // Only the import flag attribute is refused; every other attribute name is accepted
            // whatever the value.
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                return false;
            }

            return true;
        }

        public List<string> GetDefaultAttributes()
        {
            return new List<string>() { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        }

        public List<string> GetFieldMapFields()
        {
            // GetDefaultAttributes returns a new list on each call, so adding the import flag here
            // never alters the default list that later callers get.
            List<string> lst = GetDefaultAttributes();
            lst.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            return lst;
        }
        
        public Object CastAttributeToType(String field, Object value)
        {
            return null;
        }

        public Object GetFieldAttributeValue(String field, Object value, TransformRecordField fld)
        {
            return value;
        }

        public Object TranslateAttributeValue(string attributeName, Object value, DataRow record)
        {
            return value;
        }

        public bool RequiresParentRecordFieldList(String recordId)
        {
            return true;
        }

        public bool SupportsSelectableFields(String recordId)
        {
            return true;
        }

        public bool SupportsRenamableFields(String recordId)
        {
            return false;
        }

        public bool SupportsRenamableRecords()
        {
            return false;
        }

        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, String recordId)
        {

            // Both arguments are ignored; the fields come from a freshly built standalone
            // definition, so they reflect the current request rather than the stored record.
            return CreateFieldsInRecordDefinition(true);

        }
        
        public List<string> InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_FLD_NAME };
        }

        public TransformRecordField AddField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // Fields can't be added by hand; they come only from the request's field names.
            throw new NotSupportedException();
        }

        public bool IsSortable { get; }

        public TransformRecordFieldSort FieldSort { get; }

        #endregion

        public virtual List<string> FieldNames()
        {
            // A new transposer is built on each call over whatever context the factory holds at
            // that moment, so repeated calls follow the latest request rather than a cached list.
            HttpListenContextTransposer transposer = new HttpListenContextTransposer(_contextFactory.HttpListenerContext);
            return transposer.GetFields();
        }
        

        protected virtual List<string> FieldNames(string onChangeFieldValue)
        {
            // The change value is ignored; every variant yields the same request fields.
            return FieldNames();
        }

        public virtual bool IsValidReadController()
        {
            return true;
        }

        public List<string> OnChangeFieldValues()
        {
            return new List<string>(); // empty list
        }

        public void InitialiseTransformRecords()
        {

            // The returned definition is discarded because, when not disconnected, the fields are
            // added to the transform's own record.
            CreateFieldsInRecordDefinition(false);

        }

        public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
        {

            return CreateFieldsInRecordDefinition(createDisconnected);

        }

        public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            return CreateFieldsInRecordDefinition(createDisconnected);
        }

        public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {

            // rebuild get latest schema for any remote connections
            _contextFactory.Refresh();


            // With no records yet, the transform is seeded from the current request and a single
            // NoTransformRecordDefinition revision is returned instead of field-level differences.
            bool detect = TransformDefinition.TransformRecordCount() == 0;

            if (detect)
            {

                InitialiseTransformRecords();

                return new RevisionList()
                {
                    new RecordRevision(RevisionType.NoTransformRecordDefinition)
                };

            }

            return GenerateDifferences(TransformDefinition.TopRecordDefinition);

        }

        public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {

            // Compares two definitions by field name in both directions, tagging each revision
            // with the existing record's id and a string type. For example, existing {a, b} and
            // new {b, c} give NewField c and DeleteField a, and only the delete carries a
            // not-found message.
            revisionList.AddRange(newDefinition
                .Where( fldDef => !existingDefinition.HasField(fldDef.Name) )
                .Select(fldDef => new RecordRevision(fldDef.Name, string.Empty, RevisionType.NewField)
                {
                    RecordId = existingDefinition.RecordId, FieldType = IntManFieldTypeEnum.eString
                }));

            revisionList.AddRange(existingDefinition
                .Where(fldDef => !newDefinition.HasField(fldDef.Name))
                .Select(fldDef => new RecordRevision(fldDef.Name, string.Empty, RevisionType.DeleteField)
                {
                    RecordId = existingDefinition.RecordId, FieldType = IntManFieldTypeEnum.eString, Message = string.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldDef.Name)
                }));
        }

        private RevisionList GenerateDifferences(TransformRecordDefinition existingDefinition)
        {
            List<string> fieldList = FieldNames();
            RevisionList diffList = new RevisionList();

            // Fields inherited from ParentFields are excluded in both directions, so they are
            // never reported as missing or new. A stored field is marked for deletion only when
            // the current request no longer supplies it.
            diffList.AddRange(existingDefinition
                .Where(fldDef => !ParentFields
                                .Any(parentFldDef => parentFldDef.Name == fldDef.Name))
                .Where(fldDef => !fieldList.Contains(fldDef.Name))
                .Select(fldDef => new RecordRevision(fldDef.Name, string.Empty, RevisionType.DeleteField)
                {
                    RecordId = existingDefinition.RecordId, Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, fldDef.Name)
                }));

            // For example, stored {id, name}, request {name, age} and parent field {id} give just
            // NewField age. Here deletions carry no FieldType, while additions are typed as
            // string.
            diffList.AddRange(fieldList
                .Where(fldName => !ParentFields
                    .Any(parentFldDef => parentFldDef.Name == fldName))
                .Where(fldName => !existingDefinition.HasField(fldName))
                .Select(fldName => new RecordRevision(fldName, string.Empty, RevisionType.NewField)
                {
                    RecordId = existingDefinition.RecordId, FieldType = IntManFieldTypeEnum.eString
                }));

            return diffList;

        }

        private TransformRecordDefinition CreateFieldsInRecordDefinition(bool createDisconnected)
        {

            TransformRecordDefinition trd;

            // A standalone record is built directly with a fresh hash and the default flat record
            // id, instead of going through CreateTransformRecord.
            if (createDisconnected)
            {
                trd = new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition);
                trd.HashCode = TransformDefinition.JobDefinition.GenerateHash();
                trd.SetRecordId(DEFAULT_FLAT_DS_RECORD_ID);
            }
            else
            {

                if (TransformDefinition.ParentTransform != null && TransformDefinition.ParentTransform.TransformRecordCount() > 0)
                {
                    // input readers with parent tfm are clones, need to use parent to ensure a top level rec def is available
                    trd = TransformDefinition.TopRecordDefinition;
                }
                else
                {
                    trd = TransformDefinition.CreateTransformRecord(DEFAULT_FLAT_DS_RECORD_ID);
                }
            }

            foreach (string fld in FieldNames())
            {
                
                // Every request field becomes a string field marked for import, whichever record
                // it is added to.
                TransformRecordField fieldDef = trd.CreateField(fld);
                fieldDef.Type = IntManFieldTypeEnum.eString;
                fieldDef.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);

            }

            return trd;
        }

    }
}

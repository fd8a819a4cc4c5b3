/*
 * Reads form-encoded content from an HTTP or HTTP listener controller and turns the form keys into
 * one flat record of string fields. FieldNames resets the controller against the current
 * transaction, fetches one text packet and parses its keys. CreateFieldsInRecordDefinition turns
 * those names into fields flagged for import, in either a detached record or this transform.
 * GenerateDifferenceList compares a fresh fetch with the stored record to produce NewField and
 * DeleteField revisions. Each call that needs field names does its own fetch.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    internal class FormURLEncodedReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        public IOControllerType[] SupportedIOControllers { get; } = new[]
        {
            IOControllerType.eHttpListenerController,
            IOControllerType.eHttpController
        };

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles { get; } = new List<eInputReaderHeirarchyType>
        {
            eInputReaderHeirarchyType.eInputReaderHeirarchyFlat
        };

        readonly IInputTransactionProvider _transactionProvider;

        public FormURLEncodedReaderTransformAdapter(
            TransformDefinition transformDefinition,
            IInputTransactionProvider transactionProvider,
            LoadIOControllerAdapter loadControllerAdapter)
            : base(transformDefinition, loadControllerAdapter)
        {
            _transactionProvider = transactionProvider;
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        /// <summary>
        /// Only the import flag field is rejected.
        /// </summary>
        public bool IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                return false;

            return true;
        }

        public List<string> GetDefaultAttributes()
        {
            return new List<string> {
                "hashcode",
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE
            };
        }

        public List<string> GetFieldMapFields()
        {
            var pbFields = GetDefaultAttributes();

            pbFields.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            return pbFields;
        }

        public object CastAttributeToType(string field, object value)
        {
            return null;
        }

        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            return value;
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Every record takes its fields from the parent list and field selection is always
        /// offered, while neither fields nor records can be renamed.
        /// </summary>
        public bool RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        public bool SupportsSelectableFields(string recordId)
        {
            return true;
        }

        public bool SupportsRenamableFields(string recordId)
        {
            return false;
        }

        public bool SupportsRenamableRecords()
        {
            return false;
        }

        /// <summary>
        /// Ignores both arguments and builds a detached record from a fresh fetch of field names.
        /// </summary>
        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            return CreateFieldsInRecordDefinition(true);
        }

        public List<string> InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        /// <summary>
        /// Adding fields always throws; fields come only from the fetched form keys.
        /// </summary>
        public TransformRecordField AddField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// These have no setter and are never assigned here, so IsSortable is false and FieldSort
        /// is null.
        /// </summary>
        public bool IsSortable { get; }

        public TransformRecordFieldSort FieldSort { get; }

        public virtual List<string> FieldNames()
        {
            var adapter = this.GetIOControllerAdapter();
            // The controller is reset against the provider's current transaction before reading;
            // if it then reports EOF, no field names are returned.
            adapter.ResetController(_transactionProvider.GetTransaction());
            if (adapter.EOF)
                return new List<string>();

            // Get one data packet delivered by the source system.
            var buffer = adapter.FetchNextTextData();
            return ParseFormFieldNames(buffer);
        }

        /// <summary>
        /// The on-change value does not change the result.
        /// </summary>
        protected virtual List<string> FieldNames(string onChangeFieldValue)
        {
            return FieldNames();
        }

        public virtual bool IsValidReadController()
        {
            return GetIOControllerAdapter().IsValidController();
        }

        public List<string> OnChangeFieldValues()
        {
            // returns a list of field names which need to be read in the transaction.
            return new List<string>();
        }

        public void InitialiseTransformRecords()
        {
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

        /// <summary>
        /// With no records yet, it builds the record from a fetch and returns a single
        /// NoTransformRecordDefinition revision instead of differences.
        /// </summary>
        public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            if (this.TransformDefinition.TransformRecordCount() == 0)
            {
                this.InitialiseTransformRecords();

                return new RevisionList { new RecordRevision(RevisionType.NoTransformRecordDefinition) };
            }

            return GenerateDifferences(this.TransformDefinition.TopRecordDefinition);
        }

        /// <summary>
        /// Compares by field name only. Names found only in newDefinition become NewField
        /// revisions, and names found only in existingDefinition become DeleteField revisions with
        /// a not-found message. All are typed string and aimed at the existing record.
        /// </summary>
        public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            revisionList.AddRange(
                from fldDef in newDefinition
                where !existingDefinition.HasField(fldDef.Name)
                select new RecordRevision(fldDef.Name, string.Empty, RevisionType.NewField) { RecordId = existingDefinition.RecordId, FieldType = IntManFieldTypeEnum.eString, });
            revisionList.AddRange(
                from fldDef in existingDefinition
                where !newDefinition.HasField(fldDef.Name)
                select new RecordRevision(fldDef.Name, string.Empty, RevisionType.DeleteField) { RecordId = existingDefinition.RecordId, FieldType = IntManFieldTypeEnum.eString, Message = string.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldDef.Name) });
        }

        /// <summary>
        /// Skips any name that also appears in ParentFields. Example: stored fields a and b,
        /// fetched names b and c, give DeleteField for a and NewField for c.
        /// </summary>
        RevisionList GenerateDifferences(TransformRecordDefinition existingDefinition)
        {
            var fieldList = this.FieldNames();
            var returnList = new RevisionList();

            returnList.AddRange(
                from fldDef in existingDefinition
                where ParentFields.Any(parentFldDef => parentFldDef.Name == fldDef.Name) == false
                where !fieldList.Contains(fldDef.Name)
                select new RecordRevision(fldDef.Name, string.Empty, RevisionType.DeleteField)
                {
                    RecordId = existingDefinition.RecordId,
                    Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, fldDef.Name)
                });
            returnList.AddRange(
                from fldName in fieldList
                where ParentFields.Any(parentFldDef => parentFldDef.Name == fldName) == false
                where !existingDefinition.HasField(fldName)
                select new RecordRevision(fldName, string.Empty, RevisionType.NewField)
                {
                    RecordId = existingDefinition.RecordId,
                    FieldType = IntManFieldTypeEnum.eString,
                });

            return returnList;
        }


        /// <summary>
        /// Picks the record to fill: a new detached record with a generated hash and the default
        /// flat id, this transform's top record when a parent transform with records exists, or a
        /// newly created record with the default id. Each fetched name then becomes a string field
        /// flagged for import.
        /// </summary>
        TransformRecordDefinition CreateFieldsInRecordDefinition(bool createDisconnected)
        {
            TransformRecordDefinition tfmRecDef;
            if (createDisconnected)
            {
                tfmRecDef = new TransformRecordDefinition(this.TransformDefinition.JobDefinition.XmlHelper, this.TransformDefinition);
                tfmRecDef.HashCode = this.TransformDefinition.JobDefinition.GenerateHash();
                tfmRecDef.SetRecordId(DEFAULT_FLAT_DS_RECORD_ID);
            }
            else if (this.TransformDefinition.ParentTransform is null == false && this.TransformDefinition.ParentTransform.TransformRecordCount() > 0)
                tfmRecDef = this.TransformDefinition.TopRecordDefinition;
            else
                tfmRecDef = this.TransformDefinition.CreateTransformRecord(DEFAULT_FLAT_DS_RECORD_ID);

            foreach (var fieldName in this.FieldNames())
            {
                var fld = tfmRecDef.CreateField(fieldName);
                fld.Type = IntManFieldTypeEnum.eString;
                fld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
            }

            return tfmRecDef;
        }

        /// <summary>
        /// Keeps only the key of each &amp;-separated pair and drops empty keys. It then turns +
        /// into a space, percent-decodes and removes repeats. Example:
        /// "a=1&amp;b+c=2&amp;a=3&amp;=x" gives a and "b c". Null or empty content gives an empty
        /// list.
        /// </summary>
        private static List<string> ParseFormFieldNames(string content)
        {
            if (string.IsNullOrEmpty(content))
                return new List<string>();

            return content.Split('&')
                .Select(pair => pair.Split('='))
                .Where(parts => parts.Length > 0 && string.IsNullOrEmpty(parts[0]) == false)
                .Select(parts => System.Uri.UnescapeDataString(parts[0].Replace('+', ' ')))
                .Distinct()
                .ToList();
        }
    }
}

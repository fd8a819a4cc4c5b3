using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Transform adapter for the native JSON input reader.
    ///
    /// The field list and record structure are detected from the file
    /// content using JsonSchemaReader.
    /// </summary>
    internal class JSONReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        /// <summary>
        /// Supplies the transaction passed to the read controller whenever the schema is first
        /// detected.
        /// </summary>
        private readonly IInputTransactionProvider _transactionProvider;

        public JSONReaderTransformAdapter(TransformDefinition transformDefinition, IInputTransactionProvider transactionProvider,
            LoadIOControllerAdapter loadControllerAdapter)
            : base(transformDefinition, loadControllerAdapter)
        {
            _transactionProvider = transactionProvider;
        }

        /// <summary>
        /// The schema detected from the file content.
        /// Populated on the first call to DetectSchema and reused afterwards.
        /// </summary>
        private SchemaSnapshot _cachedSnapshot;

        /// <summary>
        /// Fields are built complete by CreateOrReuseRecord, so there is nothing further to set
        /// here.
        /// </summary>
        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        public bool IsValidAttribute(string attribName, object value) => true;

        public List<string> GetDefaultAttributes()
        {
            return new List<string>
            {
                "hashcode",
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE,
                GlobalResources.XML_ATTR_XML_READ_REL_PATH,
                GlobalResources.XML_ATTR_XML_READ_XPATH
            };
        }

        public List<string> GetFieldMapFields()
        {
            return GetDefaultAttributes();
        }

        public object CastAttributeToType(string field, object value) => null;

        /// <summary>
        /// Only the relative-path attribute is normalised to a bool; every other attribute value is
        /// returned unchanged.
        /// </summary>
        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld) 
        {
            if (field == GlobalResources.XML_ATTR_XML_READ_REL_PATH)
            {
                if (value != null)
                {
                    string valueString = value.ToString();
                    // Accepts True/False as well as integers such as 1/0.
                    bool boolValue;
                    // "True"/"false" parse directly; otherwise an integer string maps non-zero to
                    // true, so "2" gives true and "0" gives false.
                    if (bool.TryParse(valueString, out boolValue))
                        return boolValue;
                    int intValue;
                    if (int.TryParse(valueString, out intValue))
                        return Convert.ToBoolean(intValue);
                }
                // Null, or text that is neither a bool nor an integer, such as "yes", reads as
                // false.
                return false;
            }
            return value; 
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record) => value;

        public bool RequiresParentRecordFieldList(string recordId) => false;

        public IEnumerator<TransformRecordField> GetParentRecordFieldList(
            TransformDefinition transformDefintion, string recordId)
            => throw new NotSupportedException();

        public bool SupportsRenamableFields(string recordId) => false;
        public bool SupportsSelectableFields(string recordId) => false;
        public bool SupportsRenamableRecords() => true;

        public List<string> InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        // ------------------------------------------------------------------ //
        // ITransformTableAdapter – capability properties
        // ------------------------------------------------------------------ //

        public IOControllerType[] SupportedIOControllers { get; } = new IOControllerType[]
        {
            IOControllerType.eFileController,
            IOControllerType.eHttpListenerController
        };

        public bool IsSortable => false;

        public TransformRecordFieldSort FieldSort
            => throw new NotImplementedException();

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
        {
            get
            {
                return new List<eInputReaderHeirarchyType>
                {
                    eInputReaderHeirarchyType.eInputReaderHeirarchyFlat,
                    eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit
                };
            }
        }

        // ------------------------------------------------------------------ //
        // ITransformTableAdapter – field list
        // ------------------------------------------------------------------ //

        /// <summary>
        /// Returns the field names of the detected top-level record.
        /// </summary>
        public List<string> FieldNames()
        {
            // Detection runs at most once per adapter, so later calls see the cached field list
            // even if the file changes.
            SchemaSnapshot snap = DetectSchema();
            if (snap == null || snap.TopRecord == null)
                return new List<string>();

            var names = new List<string>();
            foreach (SchemaField f in snap.TopRecord.Fields)
                names.Add(f.Name);
            return names;
        }

        // ------------------------------------------------------------------ //
        // ITransformTableAdapter – connection check
        // ------------------------------------------------------------------ //

        public bool IsValidReadController()
        {
            return GetIOControllerAdapter().IsValidController();
        }

        // ------------------------------------------------------------------ //
        // ITransformTableAdapter – record hierarchy
        // ------------------------------------------------------------------ //

        public List<string> OnChangeFieldValues() => new List<string>();

        /// <summary>
        /// Detects the schema of the JSON file and creates one TransformRecordDefinition
        /// per SchemaRecord.  The hierarchy is derived entirely from the data file
        /// content.
        ///
        /// Each non-top record is attached to the TransformRecordDefinition created
        /// for the SchemaRecord named by its ParentRecordId.
        /// </summary>
        public void InitialiseTransformRecords()
        {
            SchemaSnapshot snap = DetectSchema();
            if (snap == null || snap.TopRecord == null)
                return;

            // Track the TransformRecordDefinition.RecordId assigned to each
            // SchemaRecord.RecordId so child records can look up their parent.
            var srcToDefId = new Dictionary<string, string>(StringComparer.Ordinal);

            // Records are taken in snapshot order with index 0 as the top record; a parent must
            // appear before its children or the lookup below finds nothing.
            for (int i = 0; i < snap.Records.Count; i++)
            {
                SchemaRecord srcRec = snap.Records[i];
                bool isTop = (i == 0);
                string parentDefId = string.Empty;

                // When the parent's schema id is not yet mapped, TryGetValue leaves parentDefId
                // null, and the record is then created with an empty parent id.
                if (!isTop)
                    srcToDefId.TryGetValue(srcRec.ParentRecordId ?? string.Empty, out parentDefId);

                TransformRecordDefinition tfmRecDef =
                    CreateOrReuseRecord(srcRec, isTop, parentDefId ?? string.Empty,
                        false);

                // The map stores the unique id actually assigned, which can differ from the schema
                // id when GenerateUniqueRecordId had to alter it.
                srcToDefId[srcRec.RecordId ?? string.Empty] = tfmRecDef.RecordId;
            }
        }



        /// <summary>
        /// Generates a TransformRecordDefinition from the detected top-level
        /// SchemaRecord, or from a default record when none is detected.
        /// </summary>
        public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
        {
            // With no snapshot or no detected top record, a bare default record with path "/" and
            // no fields is used instead.
            SchemaSnapshot snap = DetectSchema();
            SchemaRecord topRec = snap?.TopRecord ?? new SchemaRecord
            {
                RecordId = DEFAULT_FLAT_DS_RECORD_ID,
                JsonPath = "/"
            };
            return CreateOrReuseRecord(topRec, true, string.Empty, createDisconnected);
        }

        /// <summary>
        /// Generates a TransformRecordDefinition for the record identified by
        /// recordIdOverride or onChangeFieldValue.  Falls back to the top-level
        /// record when the specified record cannot be found.
        /// </summary>
        public TransformRecordDefinition GenerateRecordDefinition(
            string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            SchemaSnapshot snap = DetectSchema();
            if (snap == null || snap.TopRecord == null)
                return GenerateRecordDefinition(createDisconnected);

            // recordIdOverride takes precedence; onChangeFieldValue is used only when the override
            // is null or empty.
            string lookupId = !string.IsNullOrEmpty(recordIdOverride) ? recordIdOverride : onChangeFieldValue;
            SchemaRecord targetRec = null;

            if (!string.IsNullOrEmpty(lookupId))
                targetRec = snap.Records.FirstOrDefault(r => string.Equals(r.RecordId, lookupId, StringComparison.Ordinal));

            if (targetRec == null)
                targetRec = snap.TopRecord;

            // Reference equality decides top status, so a record matched by id is treated as top
            // only when it is the snapshot's own top instance.
            bool isTop = ReferenceEquals(targetRec, snap.TopRecord);
            // Parent ids are never passed here, so a non-top record is created without a parent.
            return CreateOrReuseRecord(targetRec, isTop, string.Empty, createDisconnected);
        }

        // ------------------------------------------------------------------ //
        // ITransformTableAdapter – revision handling
        // ------------------------------------------------------------------ //

        public RevisionList GenerateDifferenceList(
            eInputReaderHeirarchyType oldHeirarchyType)
            => new RevisionList();

        public void RecordDifferenceList(TransformRecordDefinition existingDefinition,
            TransformRecordDefinition newDefinition,
            RevisionList revisionList)
        {
        }

        // ------------------------------------------------------------------ //
        // Helpers
        // ------------------------------------------------------------------ //

        /// <summary>
        /// Resets the read controller, reads the first JSON text chunk,
        /// and passes it to JsonSchemaReader.DetectSchema().
        /// The result is cached for the lifetime of this adapter instance.
        /// Returns an empty snapshot if no data is available.
        /// </summary>
        private SchemaSnapshot DetectSchema()
        {
            // An empty snapshot is cached too, so a file that was empty at first detection stays
            // empty for this instance.
            if (_cachedSnapshot != null)
                return _cachedSnapshot;

            IOControllerAdapter controller = GetIOControllerAdapter();
            // Resetting first makes detection read from the start of the source, whatever earlier
            // reads have consumed.
            controller.ResetController(_transactionProvider.GetTransaction());

            if (controller.EOF)
            {
                _cachedSnapshot = new SchemaSnapshot();
                return _cachedSnapshot;
            }

            // Only the first text chunk is examined, so records or fields that appear only later
            // are not detected.
            string jsonText = controller.FetchNextTextData();
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                _cachedSnapshot = new SchemaSnapshot();
                return _cachedSnapshot;
            }

            var schemaReader = new JsonSchemaReader(jsonText, new JsonReadOptions());
            _cachedSnapshot = schemaReader.DetectSchema(null);
            return _cachedSnapshot;
        }

        /// <summary>
        /// Creates a (live or disconnected) TransformRecordDefinition from a
        /// SchemaRecord and populates it with TransformRecordField entries.
        /// </summary>
        /// <param name="srcRec">Source schema record from the file.</param>
        /// <param name="isTop">
        /// True for the detected top-level record.  When the parent transform
        /// already holds records, TransformDefinition.TopRecordDefinition is reused
        /// rather than creating a second one.
        /// </param>
        /// <param name="parentTransformRecordId">
        /// The TransformRecordDefinition.RecordId of the parent record.
        /// Pass empty for the top-level record.
        /// </param>
        /// <param name="createDisconnected">
        /// True when building a record definition that is not added to the transform.
        /// </param>
        private TransformRecordDefinition CreateOrReuseRecord(
            SchemaRecord srcRec, bool isTop, string parentTransformRecordId,
            bool createDisconnected)
        {
            // Effective RecordId: use the one from the file; fall back to a default.
            string effectiveRecordId = !string.IsNullOrEmpty(srcRec.RecordId)
                ? srcRec.RecordId
                : DEFAULT_FLAT_DS_RECORD_ID;

            TransformRecordDefinition tfmRecDef;
            List<string> reusedFieldNames = null;

            // A disconnected record gets a fresh hash and the unaltered id, because it is never
            // added to the transform and cannot clash there.
            if (createDisconnected)
            {
                tfmRecDef = new TransformRecordDefinition(
                    TransformDefinition.JobDefinition.XmlHelper,
                    TransformDefinition);
                tfmRecDef.HashCode = TransformDefinition.JobDefinition.GenerateHash();
                tfmRecDef.SetRecordId(effectiveRecordId);
            }
            else if (isTop &&
                     TransformDefinition.ParentTransform != null &&
                     TransformDefinition.ParentTransform.TransformRecordCount() > 0)
            {
                // Reuse the existing top-level record rather than creating a duplicate.
                tfmRecDef = TransformDefinition.TopRecordDefinition;
                reusedFieldNames = tfmRecDef.FieldIds();
            }
            else
            {
                // Guarantee a unique RecordId within the transform.
                string uniqueRecordId = TransformDefinition.GenerateUniqueRecordId(effectiveRecordId);
                tfmRecDef = TransformDefinition.CreateTransformRecord(
                    uniqueRecordId, parentTransformRecordId ?? string.Empty);
            }

            // Store the record's JSON path as a record-level attribute.
            if (!string.IsNullOrEmpty(srcRec.JsonPath))
            {
                tfmRecDef.SetAttribute(
                    GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT,
                    srcRec.JsonPath);
            }

            // Create a TransformRecordField for each detected schema field,
            // giving each a field name that is unique within the record.
            foreach (SchemaField srcFld in srcRec.Fields)
            {
                // Fields are only added, never cleared; on a reused record a field whose name was
                // already there is skipped rather than added again under a unique variant.
                if (reusedFieldNames != null && reusedFieldNames.Contains(srcFld.Name))
                    continue;
                string uniqueFieldName = tfmRecDef.GenerateUniqueFieldName(srcFld.Name);
                TransformRecordField tfmFld = tfmRecDef.CreateField(uniqueFieldName);
                tfmFld.Type = MapFieldType(srcFld.DataType);
                tfmFld.SetAttribute("datafield", srcFld.Name);
                // Falls back to the field name when the schema gives no source path.
                tfmFld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, srcFld.SourcePath ?? srcFld.Name);
                // Flag the field as imported from the source.
                tfmFld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
            }

            return tfmRecDef;
        }

        /// <summary>
        /// Maps a detected JSON value-type string to an IntManFieldTypeEnum value.
        /// </summary>
        private static IntManFieldTypeEnum MapFieldType(string dataType)
        {
            // Unknown or missing types, including strings such as "string" or "null", default to
            // CHAR.
            if (string.IsNullOrEmpty(dataType))
                return IntManFieldTypeEnum.eString;

            switch (dataType)
            {
                case "boolean":
                    return IntManFieldTypeEnum.eBoolean;
                case "integer":
                    return IntManFieldTypeEnum.eLongInt;
                case "decimal":
                    // "decimal" maps to FLOAT, so values are not kept as an exact decimal type.
                    return IntManFieldTypeEnum.eDecimal;
                case "date":
                    return IntManFieldTypeEnum.eDate;
                default:
                    return IntManFieldTypeEnum.eString;
            }
        }
    }
}

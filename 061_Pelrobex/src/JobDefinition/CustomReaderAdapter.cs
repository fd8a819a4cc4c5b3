/*
 * Adapts a custom connector reader transform to the job definition's table-adapter interface. Its
 * record and field layout comes from a metadata service, loaded synchronously by job id, transform
 * hash code, first system id and transaction type, and kept in _recordAttribs.
 * InitialiseTransformRecords builds record definitions from that schema, while
 * GenerateDifferenceList compares the schema with the existing records, returning field and record
 * conflicts and creating any new records. Field attributes offered to callers start from a fixed
 * base list, extended by the connector version's reader attributes. Structural edits such as
 * adding or renaming records and fields are rejected with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Connectors;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.InternalServices.MetaData.Model;

namespace Pelrobex.JobDefinition
{
    public class CustomReaderAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        /// <summary>
        /// Attributes every field carries; this is also the starting point of the cached default
        /// list and what GetDefaultAttributes restores into it.
        /// </summary>
        private static List<string> _baseFieldAttributes = new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        /// <summary>
        /// Extra attribute offered only for field mapping; IsValidAttribute rejects it, so
        /// SetAttributesOntoField never writes it onto a field.
        /// </summary>
        private static List<string> _mapFieldAttributes = new List<string> { GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD };
        /// <summary>
        /// Attributes SetAttributesOntoField neither sets nor deletes, so a field's identity
        /// attributes stay as they are.
        /// </summary>
        private static List<string> _attributesNotToSetExplicitly = new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };

        /// <summary>
        /// Built lazily on the first GetDefaultAttributes call, then returned by reference to every
        /// later caller.
        /// </summary>
        private List<string> _cachedConnectorFieldAttributes;
        /// <summary>
        /// Schema records from the last LoadSchema call; null until that runs, and GetRecord and
        /// InitialiseTransformRecords depend on it.
        /// </summary>
        private List<RecordAttributes> _recordAttribs;

        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly IInputTransactionProvider _transactionProvider;
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
        private readonly SystemConnectorFactory _systemConnectorFactory;

        public CustomReaderAdapter(TransformDefinition transformDefinition, TableAdapterFactory tableAdapterFactory, IInputTransactionProvider transactionProvider, LoadIOControllerAdapter loadControllerAdapter, GetConnector getConnector, IMetaDataClient metaDataClient, SystemConnectorFactory systemConnectorFactory)
            : base(transformDefinition, loadControllerAdapter)
        {
            _tableAdapterFactory = tableAdapterFactory;
            _transactionProvider = transactionProvider;
            _getConnector = getConnector;
            _metaDataClient = metaDataClient;
            _systemConnectorFactory = systemConnectorFactory;
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        /// <summary>
        /// An attribute is valid only when it is not the import flag and its value, as text, is
        /// non-empty. For example, null and "" give false, while "0" gives true.
        /// </summary>
        public bool IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                return false;
            }
            return !string.IsNullOrEmpty(value?.ToString());
        }
        public List<string> GetDefaultAttributes()
        {
            // The connector lookup below runs only once. Every early return still leaves the base
            // list cached, so later calls reuse it without retrying the lookup.
            if (_cachedConnectorFieldAttributes == null)
            {
                _cachedConnectorFieldAttributes = new List<string>(_baseFieldAttributes);

                // Only the first system id in this option list is used to find the connector.
                List<string> sysIdList = this.TransformDefinition.Options.GetPropertyList(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT);
                if (sysIdList.Count == 0)
                {
                    return _cachedConnectorFieldAttributes;
                }
                string sysId = sysIdList[0];

                string asblyName = GetAssemblyFromSystemId(sysId);
                if (string.IsNullOrEmpty(asblyName))
                {
                    return _cachedConnectorFieldAttributes;
                }

                Connector connector = _getConnector(asblyName);
                if (connector == null)
                {
                    return _cachedConnectorFieldAttributes;
                }

                // Any exception while resolving the version is swallowed, leaving the cache with
                // only the base attributes.
                try
                {
                    // A versioning connector resolves the version named in the assembly name;
                    // otherwise the connector's default version is used.
                    ConnectorVersion version = connector.SupportsVersioning ?
                        connector.FindVersion(new ConnectorAssemblyName(asblyName, false).Version) :
                        connector.DefaultVersion;
                    if (version == null)
                    {
                        return _cachedConnectorFieldAttributes;
                    }
                    // Except keeps base names from being listed twice when the connector also
                    // reports them.
                    _cachedConnectorFieldAttributes.AddRange(version.ReaderFieldAttributes.Except(_cachedConnectorFieldAttributes));
                }
                catch (Exception)
                {
                }
            }

            // Because callers share the cached list, this puts back any base attribute missing
            // from it before returning.
            _cachedConnectorFieldAttributes.AddRange(_baseFieldAttributes.Except(_cachedConnectorFieldAttributes));
            return _cachedConnectorFieldAttributes;
        }
        /// <summary>
        /// Returns null instead of throwing when the factory cannot resolve the system id or its
        /// connector.
        /// </summary>
        private string GetAssemblyFromSystemId(string systemId)
        {
            try
            {
                return _systemConnectorFactory.GetSystemConnector(systemId).Assembly;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public virtual List<string> GetFieldMapFields()
        {
            // Default attributes plus the import flag, with duplicates removed.
            return ((ITransformTableAdapter)this).GetDefaultAttributes().Union(_mapFieldAttributes).Distinct().ToList();
        }

        public object CastAttributeToType(string field, object value)
        {
            // Always null: attribute values are not converted to typed objects here.
            return null;
        }
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            return value;
        }
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Records pass through under the same id; one input record maps to exactly one output.
            return new List<string>() { inputRecordId };
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }
        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return true;
        }
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }
        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }

        /// <summary>
        /// Reloads the schema on every call and returns a fresh record definition holding one field
        /// per schema field of recordId. When the schema has no such record, the definition has no
        /// fields.
        /// </summary>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            LoadSchema();

            TransformRecordDefinition recDefToReturn = new TransformRecordDefinition(this.TransformDefinition.JobDefinition.XmlHelper, this.TransformDefinition);
            TransformRecordDefinition filledSchemRecDef = this.TransformDefinition.HasRecord(recordId) ?
                this.TransformDefinition.RecordDefById(recordId) :
                new TransformRecordDefinition(this.TransformDefinition.JobDefinition.XmlHelper, this.TransformDefinition);

            GetRecord(recordId)?.Fields.ForEach(fldAttrib =>
            {
                // When the existing record already has this field id, the name only has to be
                // unique within the returned definition; otherwise it is also made unique against
                // the existing record's fields.
                TransformRecordField fld = filledSchemRecDef.HasField(fldAttrib.Id) ?
                    recDefToReturn.CreateField(recDefToReturn.GenerateUniqueFieldName(fldAttrib.Id)) :
                    recDefToReturn.CreateField(filledSchemRecDef.GenerateUniqueFieldName(recDefToReturn.GenerateUniqueFieldName(fldAttrib.Id)));
                fld.Type = fldAttrib.FieldType;
                SetAttributesOntoField(fld, fldAttrib.Attributes);
            });

            return recDefToReturn;
        }
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_FLD_NAME };
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        /// <summary>
        /// Records and fields come only from the connector schema, so structural edits raise
        /// NotSupportedException. Field deletion alone goes to the base adapter, and the other
        /// change notifications are ignored.
        /// </summary>
        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            throw new NotSupportedException();
        }
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            throw new NotSupportedException();
        }
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            throw new NotSupportedException();
        }
        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.DeleteField(revision, revisionPropagateList);
        }
        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }
        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }
        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }
        /// <summary>
        /// Matches the transaction controller that CustomReaderSetup assigns.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get { return new IOControllerType[] { IOControllerType.eTransactionController }; }
        }
        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }
        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
        {
            get
            {
                // Matches the natural hierarchy option that CustomReaderSetup writes.
                return new List<eInputReaderHeirarchyType> { eInputReaderHeirarchyType.eInputReaderHeirarchyNatural };
            }
        }

        public virtual List<string> FieldNames()
        {
            throw new NotSupportedException();
        }
        public virtual bool IsValidReadController()
        {
            return true;
        }
        public List<string> OnChangeFieldValues()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Loads the schema and creates a record definition for each schema record. CreateRecDef
        /// throws if an id already exists, so this expects a transform without those records.
        /// </summary>
        public void InitialiseTransformRecords()
        {
            LoadSchema();
            _recordAttribs.ForEach(recordAttrib =>
            {
                CreateRecDef(recordAttrib);
            });
        }

        public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
        {
            throw new NotSupportedException();
        }
        public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns field-level conflicts first and record deletions last. New records are created,
        /// propagated and committed, but they are not included in the returned list.
        /// </summary>
        public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            RevisionList possibleConflicts = new RevisionList();
            RevisionList deleteRecordRevisions = new RevisionList();
            RevisionList newRecordRevisions = new RevisionList();

            // Closes any presenter held for this job and transform before the schema is reloaded.
            AsyncHelpers.RunSync(async () => 
                await _metaDataClient.ClosePresenter(this.TransformDefinition.JobDefinition.JobId, this.TransformDefinition.HashCode));

            // Without a system id and a transaction type nothing is loaded, and the returned list
            // is empty.
            if (CanLoadSchema())
            {
                LoadSchema();

                // A transform with no records is simply filled from the schema, and a single
                // NoTransformRecordDefinition revision is returned instead of a comparison.
                if (this.TransformDefinition.TransformRecordCount() == 0)
                {
                    this.InitialiseTransformRecords();
                    possibleConflicts.Add(new RecordRevision(RevisionType.NoTransformRecordDefinition));
                    return possibleConflicts;
                }

                // Existing records missing from the schema become DeleteRecord revisions; the rest
                // are compared field by field.
                foreach (TransformRecordDefinition recDef in this.TransformDefinition)
                {
                    string recordId = recDef.RecordId;
                    if (GetRecord(recordId) == null)
                    {
                        RecordRevision deleteRec = new RecordRevision(RevisionType.DeleteRecord);
                        deleteRec.RecordId = recordId;
                        deleteRec.Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_RECORD_NOT_DETECTED, recordId);
                        deleteRecordRevisions.Add(deleteRec);
                    }
                    else
                    {
                        GenerateRecordDifferences(recDef, GetRecord(recordId), possibleConflicts);
                    }
                }
                // Schema records not yet in the transform are created now and reported as
                // NewRecord revisions with their parent id.
                foreach (RecordAttributes recordAttrib in _recordAttribs)
                {
                    string recordId = recordAttrib.Id;
                    if (!this.TransformDefinition.HasRecord(recordId))
                    {
                        this.CreateRecDef(recordAttrib);

                        RecordRevision newRecRevision = new RecordRevision(RevisionType.NewRecord);
                        newRecRevision.RecordId = recordId;
                        newRecRevision.ParentId = recordAttrib.ParentId;

                        newRecordRevisions.Add(newRecRevision);
                    }
                }
                RevisionPropagator revisionPropagator = new RevisionPropagator(this._tableAdapterFactory, this.TransformDefinition);
                // The new-record revisions are passed on through RevisionPropagator before the job
                // definition changes are committed.
                revisionPropagator.PropagateRevision(newRecordRevisions, false, null);

                this.TransformDefinition.JobDefinition.CommitChanges();
            }

            possibleConflicts.AddRange(deleteRecordRevisions);

            return possibleConflicts;
        }
        public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            throw new NotSupportedException();
        }

        public void CreateRecDef(RecordAttributes recordAttrib)
        {
            // A record whose import flag converts to false is skipped; a record without the flag
            // is imported.
            if (recordAttrib.Attributes.ContainsKey(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) &&
               !(Utils.Converter.ConvertTo<bool>(recordAttrib.Attributes[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD])))
            {
                return;
            }
            if (this.TransformDefinition.HasRecord(recordAttrib.Id))
            {
                // Record ids must be unique within the transform, so an existing id stops creation
                // with an exception.
                throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
            }

            TransformRecordDefinition recDef = this.TransformDefinition.CreateTransformRecord(recordAttrib.Id, recordAttrib.ParentId);
            foreach (string attribute in recordAttrib.Attributes.Keys)
            {
                // Every record attribute is copied as is, with no validity filter, unlike field
                // attributes.
                recDef.Attributes.SetAttribute(attribute, recordAttrib.Attributes[attribute]);
            }
            foreach (FieldAttributes fldAttribs in recordAttrib.Fields)
            {
                // Fields follow the same rule: a field is created when its import flag is absent
                // or true.
                if (!fldAttribs.Attributes.ContainsKey(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) ||
                    Utils.Converter.ConvertTo<bool>(fldAttribs.Attributes[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]))
                {
                    TransformRecordField fld = recDef.CreateField(fldAttribs.Id);
                    fld.Type = fldAttribs.FieldType;
                    SetAttributesOntoField(fld, fldAttribs.Attributes);
                }
            }
        }
        private void GenerateRecordDifferences(TransformRecordDefinition existingDefinition, RecordAttributes recordAttribs, RevisionList revisionList)
        {
            // Fields of the parent transform's top record are expected to flow in from the parent,
            // so they are never reported as deleted.
            TransformRecordDefinition parentRecordDef = this.TransformDefinition?.ParentTransform?.TopRecordDefinition; //NOTE: assume single record only definitions
            foreach (TransformRecordField fld in existingDefinition) // handles field deletes
            {
                string fldName = fld.Name;

                if (parentRecordDef != null && parentRecordDef.HasField(fldName)) // skip fields expected to be transfered from the parent
                {
                    continue;
                }

                // Example: existing fields A and B against schema fields B and C give a
                // DeleteField for A and a NewField for C; B produces nothing.
                if (!recordAttribs.Contains(fldName))
                {
                    RecordRevision deleteField = new RecordRevision(fldName, string.Empty, RevisionType.DeleteField);
                    deleteField.RecordId = existingDefinition.RecordId;
                    deleteField.Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, fldName);
                    revisionList.Add(deleteField);
                }
            }
            foreach (FieldAttributes fldAttrib in recordAttribs.Fields) // handles field adds
            {
                string fldId = fldAttrib.Id;
                if (!existingDefinition.HasField(fldId))
                {
                    RecordRevision newFld = new RecordRevision(fldId, string.Empty, RevisionType.NewField);
                    newFld.RecordId = existingDefinition.RecordId;
                    revisionList.Add(newFld);
                }
            }
        }
        private bool CanLoadSchema()
        {
            // Both the first system id and the transaction type option must be non-empty.
            // CustomReaderSetup leaves the transaction type empty, so a freshly set-up transform
            // fails this check.
            return !string.IsNullOrEmpty(GetFirstSystemIdFromTfmDef()) &&
                !string.IsNullOrEmpty(this.TransformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));
        }
        private void LoadSchema()
        {
            string systemId = GetFirstSystemIdFromTfmDef();
            string importType = this.TransformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            LoadMetaPresenterRequest metaPresenterRequest = new LoadMetaPresenterRequest
            {
                JobId = this.TransformDefinition.JobDefinition.JobId,
                HashCode = this.TransformDefinition.HashCode,
                SystemId = systemId,
                IsReader = true
            };

            // The presenter is loaded for this reader and system id first, then SetImport with the
            // transaction type supplies the record list; both calls block until done.
            AsyncHelpers.RunSync(async () => 
                await _metaDataClient.LoadPresenter(metaPresenterRequest));

            _recordAttribs = AsyncHelpers.RunSync(async () =>
                await _metaDataClient.SetImport(this.TransformDefinition.JobDefinition.JobId, this.TransformDefinition.HashCode, importType));
        }

        private RecordAttributes GetRecord(string recordId)
        {
            // Returns the first record whose Id matches exactly, or null when none does.
            return _recordAttribs.FirstOrDefault(recAttrib => recAttrib.Id == recordId);
        }
        private string GetFirstSystemIdFromTfmDef()
        {
            // Null when the system id option list is empty.
            return this.TransformDefinition.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT).FirstOrDefault();
        }
        private void SetAttributesOntoField(TransformRecordField fldDef, IDictionary<string, string> attributesToSet)
        {
            // Copies each valid incoming attribute onto the field, except the identity ones.
            List<string> validAttribNames = attributesToSet.Select(keyVal => keyVal.Key).Where(attribName => this.IsValidAttribute(attribName, attributesToSet[attribName])).Except(_attributesNotToSetExplicitly).ToList();
            validAttribNames.ForEach(attribName => fldDef.SetAttribute(attribName, attributesToSet[attribName]));

            // Then deletes any attribute already on the field whose current value is empty, or
            // that is the import flag. An attribute the incoming set leaves empty is not
            // overwritten, so it keeps any earlier non-empty value.
            List<string> invalidAttribNames = fldDef.Attributes.Where(attribName => !this.IsValidAttribute(attribName, fldDef.AttributeByName(attribName))).Except(_attributesNotToSetExplicitly).ToList();
            invalidAttribNames.ForEach(attribName => fldDef.DeleteAttribute(attribName));
        }
    }
}

/*
 * Acts as both table adapter and read initiator for hierarchical SageCRM readers, building
 * transform records from connector metadata rather than from user edits. LoadSchema fetches a
 * metadata presenter for the configured system id and import type and caches its import.
 * InitialiseTransformRecords turns each view into a record with every field flagged for import,
 * and GenerateDifferenceList reloads the schema and compares it with the existing records.
 * Structural edits such as renaming or adding fields and records throw NotSupportedException,
 * while delete, type and hash notifications are ignored. InitialiseTransform must run first,
 * because every schema call reads the stored transform definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    /*Hierarchical or Tree type readers ie: SageCRM and REST XML*/
    public class SageCRMReaderTransformAdapter : ITransformTableAdapter, IReadInitiator
    {
        /// <summary>
        /// Import schema cached by the last LoadSchema call; it is looked up by record id and
        /// enumerated as records.
        /// </summary>
        private Connectors.SystemImport _import;
        /// <summary>
        /// Presenter from the last LoadSchema call; when it is non-null, GenerateDifferenceList
        /// clears it and resets the factory before loading again.
        /// </summary>
        protected Connectors.MetaDataPresenter _metaPresenter;
        protected TransformDefinition _tfmDef;

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefinition)
        {
            this._tfmDef = transformDefinition;
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // The import flag is the only attribute rejected; every other name is accepted
            // whatever its value.
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on every call, so GetFieldMapFields can append the import flag
            // to make four columns.
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            List<string> listAttrib = ((ITransformTableAdapter)this).GetDefaultAttributes();
            listAttrib.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            return listAttrib;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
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

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Only the hierarchical IO controller is offered; SageCRMTransformSetup uses element
            // zero of this array as a reader's controller type.
            get { return new IOControllerType[] { IOControllerType.HierarchicalType }; }
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // A record id passes through unchanged as the single output id.
            return new List<string> { inputRecordId };
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        bool  ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return true;
        }

        bool  ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }

        bool  ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }

        System.Collections.Generic.IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // The schema is reloaded on every call. The record id is then looked up in both the
            // freshly loaded import and this transform's own records.
            this.LoadSchema();

            Connectors.RecordAttributes recordAttribs = this._import[recordId];
            // A separate record definition collects the listed fields, so that names can be made
            // unique within the list.
            TransformRecordDefinition listTfmRecDef = new TransformRecordDefinition(this._tfmDef.JobDefinition.XmlHelper, this._tfmDef);
            TransformRecordDefinition definition = this._tfmDef.RecordDefById(recordId);

            foreach (Connectors.FieldAttributes field in recordAttribs.Fields)
            {
                TransformRecordField fld;
                // A field that already exists in the transform record gets a name unique only
                // within the list. A new field gets a name made unique against the list and then
                // against the existing record.
                if (definition.HasField(field.Id))
                {
                    fld = listTfmRecDef.CreateField(listTfmRecDef.GenerateUniqueFieldName(field.Id));
                }
                else
                {
                    string fldName = definition.GenerateUniqueFieldName(listTfmRecDef.GenerateUniqueFieldName(field.Id));
                    fld = listTfmRecDef.CreateField(fldName);
                }

                fld.Type = field.FieldType;
            }

            return listTfmRecDef;
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are keyed by field name alone.
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            // Field and record renames, additions and parent changes always throw
            // NotSupportedException; in this class, records and fields are built only from
            // connector metadata.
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

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete, type-change and hash-change notifications are accepted and ignored.
        /// </summary>
        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }


        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
        {
            get
            {
                // Only the model hierarchy style is offered.
                return new List<eInputReaderHeirarchyType>() { eInputReaderHeirarchyType.ModelType };
            }
        }

        #region IReadInitiator Members

        public virtual List<string> FieldNames()
        {
            // FieldNames, OnChangeFieldValues, RecordDifferenceList and both
            // GenerateRecordDefinition overloads always throw; this reader builds its records
            // through InitialiseTransformRecords instead.
            throw new System.NotSupportedException();
        }

        public virtual bool IsValidReadController()
        {
            // Validity is decided by the transform's IO controller adapter.
            return this._tfmDef.IOController.Adapter.IsValidController();
        }

        public List<string> OnChangeFieldValues()
        {
            throw new NotSupportedException();
        }        

        public void InitialiseTransformRecords()
        {            
            // The schema is loaded first so the presenter's views are current. CreateRecDef throws
            // if a view id is already a record, so this expects a transform that lacks those
            // records.
            this.LoadSchema();

            foreach (Connectors.RecordAttributes aRecord in this._metaPresenter.Views())
            {
                this.CreateRecDef(aRecord);
            }
        }

        public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// INTERFACE METHOD
        /// </summary>
        public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// INTERFACE METHOD
        /// </summary>
        public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            // revisionList collects field changes and is returned. missingRecordList holds deleted
            // records and is appended at the end. newRecordRevisions holds new records and is
            // propagated rather than returned.
            RevisionList revisionList = new RevisionList();
            RevisionList missingRecordList = new RevisionList();
            RevisionList newRecordRevisions = new RevisionList();

            // A schema loaded earlier is discarded and the presenter factory reset, so the
            // comparison below works on freshly loaded metadata.
            if (this._metaPresenter != null)
            {
                this._import = null;
                this._metaPresenter = null;
                Connectors.MetaPresenterFactory.ResetFactory();
            }

            // Without both a system id and an import type, no schema is loaded and an empty list
            // is returned.
            if (this.CanLoadSchema())
            {
                this.LoadSchema();

                // An empty transform is filled from the schema and reported with a single
                // NoTransformRecordDefinition revision instead of a comparison.
                if (this._tfmDef.TransformRecordCount() == 0)
                {
                    this.InitialiseTransformRecords();
                    revisionList.Add(new RecordRevision(RevisionType.NoTransformRecordDefinition));
                    return revisionList;
                }
                //Check deleted records/fields
                foreach (TransformRecordDefinition definition in this._tfmDef)
                {
                    string recordId = definition.RecordId;

                    // A record no longer in the schema yields a DeleteRecord revision, and its
                    // fields are not compared.
                    if (!this._import.Contains(recordId))
                    {
                        RecordRevision revision = new RecordRevision(RevisionType.DeleteRecord);
                        revision.RecordId = recordId;
                        revision.Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_RECORD_NOT_DETECTED, recordId);

                        missingRecordList.Add(revision);
                        continue;
                    }

                    this.GenerateRecordDifferences(definition, this._import[recordId], revisionList);
                }
                //Check added records/fields
                foreach (Connectors.RecordAttributes aRecord in this._import)
                {
                    string recordId = aRecord.Id;

                    // A schema record missing from the transform is created at once and noted as a
                    // NewRecord revision carrying its parent id.
                    if (!this._tfmDef.HasRecord(recordId))
                    {
                        this.CreateRecDef(aRecord);

                        //Create revision list for new records
                        RecordRevision revision = new RecordRevision(RevisionType.NewRecord);
                        revision.RecordId = recordId;
                        revision.ParentId = aRecord.ParentId;
                        newRecordRevisions.Add(revision);
                    }
                }

                /*Propagate the new revisions, we need to do this now
                 * as the the XML is not available via the transform def
                 * if we propagate after the block below
                 */
                new RevisionPropagator(this._tfmDef).PropagateRevision(newRecordRevisions, false);
                // Changes are committed after propagation; the field revisions and deleted-record
                // revisions are only returned, not applied here.
                this._tfmDef.JobDefinition.CommitChanges();
            }

            /*Add the deleted records*/
            revisionList.AddRange(missingRecordList);

            return revisionList;
        }

        /// <summary>
        /// INTERFACE METHOD
        /// </summary>
        public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            throw new NotSupportedException();
        }

        #endregion

        private void CreateRecDef(Connectors.RecordAttributes recordAttrib)
        {
            // A duplicate record id is rejected with a JobDefinitionException before anything is
            // created.
            if (this._tfmDef.HasRecord(recordAttrib.Id))
            {
                throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
            }

            TransformRecordDefinition newRecordDef = this._tfmDef.CreateTransformRecord(recordAttrib.Id, recordAttrib.ParentId);
            // Every schema attribute of the record is copied onto the new record definition.
            foreach (string attrib in recordAttrib.Attributes.Keys)
            {
                newRecordDef.Attributes.SetAttribute(attrib, recordAttrib.Attributes[attrib]);
            }


            foreach (Connectors.FieldAttributes field in recordAttrib.Fields)
            {
                string fieldName = field.Id;

                TransformRecordField newField = newRecordDef.CreateField(fieldName);
                newField.Type = field.FieldType;

                // Each schema field starts out flagged for import.
                newField.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
            }
        }

        /// <summary>
        /// Compares field names in both directions. For example, existing fields {A, B} against
        /// schema fields {B, C} give a DeleteField revision for A, with a not-detected message, and
        /// a NewField revision for C. Each revision carries the record id and an empty second name.
        /// </summary>
        private void GenerateRecordDifferences(TransformRecordDefinition existingDefinition, Connectors.RecordAttributes recordAttribs, RevisionList revisionList)
        {
            foreach (TransformRecordField field in existingDefinition)
            {
                string fieldName = field.Name;

                if (!recordAttribs.Contains(fieldName))
                {
                    RecordRevision revision = new RecordRevision(fieldName, string.Empty, RevisionType.DeleteField);
                    revision.RecordId = existingDefinition.RecordId;
                    revision.Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, fieldName);

                    revisionList.Add(revision); 
                }
            }

            foreach (Connectors.FieldAttributes field in recordAttribs.Fields)
            {
                string fieldName = field.Id;

                if (!existingDefinition.HasField(fieldName))
                {
                    RecordRevision revision = new RecordRevision(fieldName, string.Empty, RevisionType.NewField);
                    revision.RecordId = existingDefinition.RecordId;
                    revisionList.Add(revision);
                }
            }
        }

        private bool CanLoadSchema()
        {
            string sysId = this._tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
            string importType = this._tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            // Both options must be non-null and non-empty; for example, a system id with an empty
            // import type gives false.
            return !(string.IsNullOrEmpty(sysId) || string.IsNullOrEmpty(importType));
        }

        private void LoadSchema()
        {
            string sysId = this._tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
            string importType = this._tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            // The presenter is requested by job id, transform hash and system id, always with the
            // SageCRM connector type from the Pelrobex.SageCRM assembly.
            this._metaPresenter = Connectors.MetaPresenterFactory.LoadMetaDataPresenter(this._tfmDef.JobDefinition.JobId, this._tfmDef.HashCode, sysId,
                new Connectors.ConnectorEssence() { SystemConnectorType = eSystemTypeEnum.SageCRM,  Assembly = "Pelrobex.SageCRM" });
            // Import is read only after ImportType has been set on the presenter.
            this._metaPresenter.ImportType = importType;
            this._import = this._metaPresenter.Import;
        }
    }
}

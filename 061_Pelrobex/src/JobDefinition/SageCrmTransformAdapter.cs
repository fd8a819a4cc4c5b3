/*
 * Reads record and field schema from a SageCRM system connection through a metadata presenter and
 * turns it into transform record definitions. It only supports reading, and its editing members
 * (rename, add, field sort) throw NotSupportedException. InitialiseTransform must run first,
 * because almost every other member dereferences _tfmDef. LoadSchema fills _metaPresenter and
 * _import from the transform's system id and transaction type options. GenerateDifferenceList
 * discards those cached values and reloads them. It then compares the stored records and fields
 * with the fresh schema, creates the records that are new, and reports deletions and field changes
 * as revisions.
 */
using System; 
using System.Collections.Generic;
using System.Data;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Connectors;

namespace Pelrobex.JobDefinition
{
	public class SageCRMTransformAdapter : ITransformTableAdapter, IReadInitiator
	{
		/// <summary>
		/// Import records from the last LoadSchema call. It is null until the schema is loaded and
		/// is cleared again by GenerateDifferenceList before reloading.
		/// </summary>
		private SystemImport _import;
		protected MetaDataPresenter _metaPresenter;
		/// <summary>
		/// Set only by InitialiseTransform; a null here makes LoadSchema, CanLoadSchema and the
		/// difference methods throw.
		/// </summary>
		protected TransformDefinition _tfmDef;

		#region ITransformTableAdapter members
		void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
		{
			// nothing to do
		}
		void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefinition)
		{
			_tfmDef = transformDefinition;
		}		
		bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
		{
			// The import flag is rejected as an attribute, although GetFieldMapFields lists it and
			// CreateRecDef sets it on every imported field.
			if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
				return false;
			return true;
		}
		List<string> ITransformTableAdapter.GetDefaultAttributes()
		{
			return new List<string> {GlobalResources.XML_GENERIC_HASHCODE_ID, GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE};
		}
		List<string> ITransformTableAdapter.GetFieldMapFields()
		{
			// GetDefaultAttributes builds a new list on each call, so adding the flag here leaves
			// later default lists unchanged.
			List<string> attribs = ((ITransformTableAdapter) this).GetDefaultAttributes();
			attribs.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
			return attribs;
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
		List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
		{
			return new List<string> {inputRecordId};
		}
		IOControllerType[] ITransformTableAdapter.SupportedIOControllers
		{
			get { return new IOControllerType[] {IOControllerType.Reader};}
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
		IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
		{
			LoadSchema();
			RecordAttributes importRec = _import[recordId];
			// Builds a separate record definition that receives one field per imported field, in
			// import order.
			TransformRecordDefinition tfmRecDef = new TransformRecordDefinition(_tfmDef.JobDefinition.XmlHelper, _tfmDef);
			TransformRecordDefinition existingTfmRec = _tfmDef.RecordDefById(recordId);
			TransformRecordField tfmRecField;
			foreach (FieldAttributes at in importRec.Fields)
			{
				// If the existing record already has this field id, the name is made unique only
				// within the new definition. Otherwise it is also made unique against the existing
				// record.
				if (existingTfmRec.HasField(at.Id))
				{
					string uniqueName = tfmRecDef.GenerateUniqueFieldName(at.Id);
					tfmRecField = tfmRecDef.CreateField(uniqueName);
				}
				else
				{
					// check the field list
					string name = tfmRecDef.GenerateUniqueFieldName(at.Id);
					string name2 = existingTfmRec.GenerateUniqueFieldName(name);
					tfmRecField = tfmRecDef.CreateField(name2);
				}
				tfmRecField.Type = at.FieldType;
			}
			// The record definition itself is returned and serves as the enumerator over its
			// fields.
			return tfmRecDef;
		}
		List<string> ITransformTableAdapter.InputFieldKeyAttributes()
		{
			return new List<string> {GlobalResources.XML_ATTR_FLD_NAME};
		}
		bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
		{
			return true;
		}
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
		void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
		{}
		void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
		{}
		void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
		{}
		bool ITransformTableAdapter.IsSortable
		{
			get { return false; }
		}
		#endregion
		#region ITransformTableAdapter properties
		public TransformRecordFieldSort FieldSort
		{
			get { throw new NotSupportedException(); }
		}
		#endregion 
		
		#region IReadInitiator members
		public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
		{
			get { return new List<eInputReaderHeirarchyType>(new[] {eInputReaderHeirarchyType.Excel}); }
		}
		public virtual List<string> FieldNames()
		{
			throw new NotSupportedException();
		}
		public virtual bool IsValidReadController()
		{
			// Validity is delegated entirely to the IO controller's adapter.
			return _tfmDef.IOController.Adapter.IsValidController();
		}
		public List<string> OnChangeFieldValues()
		{
			throw new NotSupportedException();
		}
		public void InitialiseTransformRecords()
		{
			// Because CreateRecDef throws on a duplicate record id, this only succeeds when none
			// of the presenter's views already exist as transform records.
			LoadSchema();
			foreach (RecordAttributes rec in _metaPresenter.Views())
				CreateRecDef(rec);
		}
		public TransformRecordDefinition GenerateRecordDefinition()
		{
			throw new NotSupportedException();
		}
		public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride)
		{
			throw new NotSupportedException();	
		}
		public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
		{
			RevisionList revisionList = new RevisionList();
			RevisionList deletionList = new RevisionList();
			RevisionList additionList = new RevisionList();
			// Drops the cached presenter and import and resets the factory, so the LoadSchema call
			// below fetches a fresh schema instead of a cached one.
			if (_metaPresenter != null)
			{
				_import = null;
				_metaPresenter = null;
				MetaPresenterFactory.ResetFactory();
			}
			// Without both connection options nothing is compared, and an empty revision list is
			// returned.
			if (CanLoadSchema())
			{
				LoadSchema();
				// With no stored records there is nothing to compare. Every view is created, and
				// the result is a single NoTransformRecordDefinition revision.
				if (_tfmDef.TransformRecordCount() == 0)
				{
					// a new transform or one where the record definitions have been removed
					// by user - either way just exit after initialising the record list
					InitialiseTransformRecords();
					revisionList.Add(new RecordRevision(RevisionType.NoTransformRecordDefinition));
					return revisionList;	// there should be no additions and delettions
				}
				// Each stored record absent from the import becomes a DeleteRecord revision in the
				// separate deletion list. Records that are present are compared field by field
				// into revisionList.
				foreach (TransformRecordDefinition intdef in _tfmDef)
				{
					string recId = intdef.RecordId;
					if (!_import.Contains(recId))
					{
						RecordRevision revision = new RecordRevision(RevisionType.DeleteRecord);
						revision.RecordId = recId;
						revision.Message = String.Format(JobDefinitionRsrc.HIERARCHICAL_READER_RECORD_NOT_DETECTED, recId);
						deletionList.Add(revision);
					}
					else
					{
						GenerateRecordDifferences(intdef, _import[recId], revisionList);
					}
				}
				// Records new in the import are created at once, and their NewRecord revisions are
				// only propagated and committed, never returned to the caller.
				foreach (RecordAttributes impRec in _import)
				{
					string recId = impRec.Id;
					if (!_tfmDef.HasRecord(recId))
					{
						CreateRecDef(impRec);
						RecordRevision revision = new RecordRevision(RevisionType.NewRecord);
						revision.RecordId = recId;
						revision.ParentId = impRec.ParentId;
						additionList.Add(revision);
					}
				}
				RevisionPropagator propagator = new RevisionPropagator(_tfmDef);
				propagator.PropagateRevision(additionList, false);
				_tfmDef.JobDefinition.CommitChanges();
			}
			// Deletions are appended last, so callers see field revisions first and then record
			// deletions.
			revisionList.AddRange(deletionList);
			return revisionList;
		}
		public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
		{
			throw new NotSupportedException();
		}
		#endregion
		
		#region support functions
		private void CreateRecDef(RecordAttributes recordAttrib)
		{
			// Guards against creating a second definition with an existing record id.
			if (_tfmDef.HasRecord(recordAttrib.Id))
				throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
			TransformRecordDefinition recDef = _tfmDef.CreateTransformRecord(recordAttrib.Id, recordAttrib.ParentId);
			// The hash code string is taken from the runtime object hash of the new definition.
			recDef.HashCode = recDef.GetHashCode().ToString();
			foreach (string key in recordAttrib.Attributes.Keys)
				recDef.Attributes.SetAttribute(key, recordAttrib.Attributes[key]);
			foreach (FieldAttributes f in recordAttrib.Fields)
			{
				string fieldName = f.Id;
				TransformRecordField fldAttrs = recDef.CreateField(fieldName);
				fldAttrs.Type = f.FieldType;
				// Every field created from the import is marked with the import flag set to true.
				fldAttrs.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
			}
		}
		private void GenerateRecordDifferences(TransformRecordDefinition existingDefinition, RecordAttributes recordAttribs, 
								RevisionList revisionList)
		{
			// Fields are matched by name. For example, stored fields {A, B} and imported fields
			// {B, C} give DeleteField for A, with a message, and NewField for C, without one.
			foreach (TransformRecordField existingField in existingDefinition)
			{
				string name = existingField.Name;
				if (!recordAttribs.Contains(name))
				{
					RecordRevision revision = new RecordRevision(name, string.Empty, RevisionType.DeleteField);
					revision.RecordId = existingDefinition.RecordId;
					revision.Message = String.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, name);
					revisionList.Add(revision);
				}
			}
			foreach (FieldAttributes f in recordAttribs.Fields)
			{
				string name = f.Id;
				if (!existingDefinition.HasField(name))
				{
					RecordRevision revision = new RecordRevision(name, String.Empty, RevisionType.NewField);
					revision.RecordId = existingDefinition.RecordId;
					revisionList.Add(revision);
				}
			}
		}
		private bool CanLoadSchema()
		{
			string sysId = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
			string sysType = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			// Both the system id and the transaction type must be non-empty for the schema to be
			// loadable.
			return !string.IsNullOrEmpty(sysId) && !string.IsNullOrEmpty(sysType);
		}
		private void LoadSchema()
		{
			string sysId = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT);
			string sysType = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			// The presenter is requested by job id, transform hash code and system id, always with
			// the SageCRM connector type.
			_metaPresenter = MetaPresenterFactory.LoadMetaDataPresenter(_tfmDef.JobDefinition.JobId, _tfmDef.HashCode, 
					sysId, new ConnectorEssence {SystemConnectorType = eSystemTypeEnum.SageCRM, Assembly = "Pelrobex.SageCRM"});
			// The import type comes from the transaction type option, and the import records are
			// then taken from the presenter.
			_metaPresenter.ImportType = sysType;
			_import = _metaPresenter.Import;
		}
		#endregion
	}
}

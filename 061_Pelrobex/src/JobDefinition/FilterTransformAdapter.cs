/*
 * Makes a filter transform's records mirror the parent transform's records field for field.
 * AddRecord creates a record tied to the parent record, gives it an empty filter condition and
 * copies each parent field's name, hash code and type; FilterTransformSetup calls it once per
 * parent record. Field-level revisions (rename, add, delete, type and hash changes) and parent-id
 * changes go to the PassThroughTableAdapter base. Record renames, record hash changes and record
 * deletes do nothing here. Attribute checks accept every value, and casting returns null.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Log;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
	/// <summary>
	/// Adapter for table definitions which define a simple Filter Transform.
	/// </summary>	
	class FilterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
	{
		public FilterTransformAdapter(TransformDefinition transformDefinition) : base(transformDefinition) { }

		# region		ITransformTableAdapter

		void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
		{ }

		/// <summary>
		/// Every attribute name and value passes, so a filter field puts no limit of its own on
		/// edits.
		/// </summary>
		bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
		{
			return true;
		}

		List<string> ITransformTableAdapter.GetDefaultAttributes()
		{
			// GetFieldMapFields returns this list unchanged, so these three keys are also the
			// field map columns.
			return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
		}

		List<string> ITransformTableAdapter.GetFieldMapFields()
		{
			return ((ITransformTableAdapter)this).GetDefaultAttributes();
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

		bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
		{
			return false;
		}

		/// <summary>
		/// Throws for every call; RequiresParentRecordFieldList answers false for every record id,
		/// so this adapter reports that it has no parent field list to give.
		/// </summary>
		IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
		{
			throw new NotSupportedException();
		}

		bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
		{
			return false;
		}

		bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
		{
			return false;
		}

		bool ITransformTableAdapter.SupportsRenamableRecords()
		{
			return false;
		}

		List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
		{
			return base.TranslateInputRecordIdToOutputs(inputRecordId);
		}

		List<string> ITransformTableAdapter.InputFieldKeyAttributes()
		{
			return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
		}

		/// <summary>
		/// Answers true for every parent record id, so each parent record qualifies to be mirrored
		/// through AddRecord.
		/// </summary>
		bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
		{
			return true;
		}

		void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.RenameField(revision, revisionPropagateList);
		}

		TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
		{
			return base.AddField(recordId, revision);
		}

		TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
		{
			TransformRecordDefinition tfmRecDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
			// The filter condition starts as an empty string, so a newly mirrored record carries
			// no condition until one is set.
			tfmRecDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, string.Empty);

			// Create a field for each of the parent's fields.
			foreach (TransformRecordField parentField in parentTfmRecDef)
			{
				// Reusing the parent field's hash code keeps the copy identified with its source
				// field. InitialiseField is not called, so no further attributes are added.
				TransformRecordField tfmField = tfmRecDef.CreateField(parentField.Name, parentField.HashCode);
				tfmField.Type = parentField.Type;
			}

			return tfmRecDef;
		}

		void ITransformTableAdapter.RenameRecord(RecordRevision revision)
		{ }

		void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.ChangeRecordParentId(revision, revisionPropagateList);
		}

		void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.DeleteField(revision, revisionPropagateList);
		}

		void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
		{ }

		void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.ChangeFieldType(revision, revisionPropagateList);
		}

		void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.ChangeFieldHash(revision, revisionPropagateList);
		}

		void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
		{ }

		/// <summary>
		/// Filter adapters declare no IO controllers and no field sort: reading either property
		/// throws, and IsSortable reports false.
		/// </summary>
		IOControllerType[] ITransformTableAdapter.SupportedIOControllers => throw new NotSupportedException();

		TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
		bool ITransformTableAdapter.IsSortable => false;

		#endregion

	}
}

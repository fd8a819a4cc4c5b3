/*
 * Lays out fixed width writer transforms. Each field gets default export, justification,
 * truncation, length and mapping attributes, plus a position that starts where the previous field
 * in the record ends. AddRecord mirrors a parent record field by field and runs InitialiseField on
 * each new field in order, so positions chain through the record. Field revisions go to the
 * PassThroughTableAdapter base. Record renames, parent-id changes, record deletes and record hash
 * changes do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
	/// <summary>
	/// Table Adapter for Fixed Width Writer Transforms
	/// </summary>
	class FixedWidthWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
		/// <summary>
		/// Default widths are 8 characters for decimal and long integer fields and 20 for every
		/// other type. The first field starts at position 1.
		/// </summary>
		private const int DEFAULT_LENGTH_NUMERIC = 8;
		private const int DEFAULT_LENGTH_NON_NUMERIC = 20;
		private const int DEFAULT_POSITION = 1;
		public FixedWidthWriterTransformAdapter(TransformDefinition transformDefinition)
		    : base(transformDefinition)
		{
		}


		#region		ITransformTableAdapter

		void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
		{
			TransformRecordDefinition recordDef = fld.RecordDefinition;

			TransformRecordField previousField = null;

			// This is the field's index in the record minus one. For the first field it is -1,
			// which leaves previousField null.
			int previousFieldIndex = recordDef.FieldIdByHashCode(fld.HashCode) - 1;

			if (previousFieldIndex >= 0)
				previousField = recordDef.FieldById(previousFieldIndex);

			// Only decimal and long integer count as numeric. Numeric fields are right-justified
			// and never truncated; all others are left-justified and may be truncated.
			bool typeIsNumeric = fld.Type == IntManFieldTypeEnum.eDecimal
									|| fld.Type == IntManFieldTypeEnum.eLongInt;

			// The export flag is true only when the field is set up while the transform is being
			// initialised.
			fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, initialisingTransform.ToString());
			fld.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST, !typeIsNumeric);
			fld.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE, !typeIsNumeric);
			fld.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH,
								typeIsNumeric ? DEFAULT_LENGTH_NUMERIC : DEFAULT_LENGTH_NON_NUMERIC);
			// mapto defaults to the field's own name.
			fld.SetAttribute("mapto", fld.Name);

			if (previousField == null)
				fld.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, DEFAULT_POSITION.ToString());
			else
			{
				// The previous field must already carry position and length attributes. A previous
				// field at position 21 with length 20 puts this field at 41.
				int prevFldPosition = Converter.ConvertTo<int>(previousField.Attributes.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS));
				int prevFldLength = Converter.ConvertTo<int>(previousField.Attributes.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH));

				fld.SetAttribute(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, prevFldPosition + prevFldLength);
			}

		}

		bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
		{
			return true;
		}

		List<string> ITransformTableAdapter.GetDefaultAttributes()
		{
			return new List<string>() { { "hashcode" }, { GlobalResources.XML_ATTR_FLD_NAME }, { GlobalResources.XML_ATTR_FLD_TYPE }, { GlobalResources.XML_ATTR_WRITER_EXPORT_FLD }, { GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST }, { GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE }, { GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS }, { GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH }, {  "mapto"  } };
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

		IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
		{
			// Returns the fields of the record with this id in the parent transform, found through
			// the job definition by ParentId, even though RequiresParentRecordFieldList answers
			// false.
			return transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId).RecordDefById(recordId).GetEnumerator();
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
			return new List<string>(new string[] { GlobalResources.XML_ATTR_FLD_NAME });
		}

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

			// Create a field for each of the parent's fields.
			foreach (TransformRecordField parentField in parentTfmRecDef)
			{
				// Each copy keeps the parent field's name, hash code and type. The type is set
				// before InitialiseField because the numeric test there depends on it. Fields are
				// initialised in parent order, so a string, long integer, string sequence gets
				// positions 1, 21 and 29.
				TransformRecordField tfmField = tfmRecDef.CreateField(parentField.Name, parentField.HashCode);
				tfmField.Type = parentField.Type;
				((ITransformTableAdapter)this).InitialiseField(tfmField, true);
			}

			return tfmRecDef;
		}

		void ITransformTableAdapter.RenameRecord(RecordRevision revision)
		{ }

		void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionList)
		{ }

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
		/// Writers of this kind support file and HTTP controllers only.
		/// </summary>
		IOControllerType[] ITransformTableAdapter.SupportedIOControllers => new IOControllerType[] { IOControllerType.eFileController, IOControllerType.eHttpController};

		public IOControllerType[] SupportedIOControllers { get; }

		/// <summary>
		/// No field sort is offered: reading FieldSort throws and IsSortable is false.
		/// </summary>
		TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
		bool ITransformTableAdapter.IsSortable { get { return false; } }


		#endregion

	}
}

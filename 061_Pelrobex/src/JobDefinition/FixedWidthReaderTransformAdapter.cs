/*
 * Supports fixed width reader transforms by loading input through the transform's IO controller
 * and building record definitions from it. In flat mode a single record is created. In
 * hierarchical mode OnChangeFieldValues scans each line after the header rows and takes its
 * leading record-type characters as an on-change value. InitialiseTransformRecords then creates
 * one record per distinct value, each with a record-type field at position 1. Header, footer,
 * record-type length and hierarchy style are read from the transform's Options, which
 * FixedWidthReaderTransformSetup fills with defaults. Most structural edits throw
 * NotSupportedException; field deletion goes to the ReaderTransformAdapter base.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;

namespace Pelrobex.JobDefinition
{
	/// <summary>
	/// Reader Transform Table Adapter for Fixed Width Reader Transforms.
	/// </summary>
	class FixedWidthReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {

		/// <summary>
		/// Position given to the record-type field. It matches the Substring(0, length) read in
		/// OnChangeFieldValues, so positions count from 1.
		/// </summary>
		private const int DEF_REC_TYPE_FLD_STARTING_POS = 1;
		private readonly TableAdapterFactory _tableAdapterFactory;
		/// <summary>
		/// Supplies the transaction passed to the IO controller each time LoadFile resets it.
		/// </summary>
		private readonly IInputTransactionProvider _transactionProvider;

		public FixedWidthReaderTransformAdapter(TransformDefinition transformDefinition, TableAdapterFactory tableAdapterFactory,
			IInputTransactionProvider transactionProvider, LoadIOControllerAdapter loadControllerAdapter)
			: base(transformDefinition, loadControllerAdapter)
		{
			_tableAdapterFactory = tableAdapterFactory;
			_transactionProvider = transactionProvider;
		}

		#region		ITransformTableAdapter

		void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
		{
		}

		/// <summary>
		/// Only three attribute names are checked, and every other name is accepted with any value.
		/// Those three call value.ToString(), so their value must not be null.
		/// </summary>
		bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
		{
			// Reject a blank on change field value.
			if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)
				return value.ToString() != string.Empty;

			// Import Field Flag is only relevant to a pure CSV Parser
			if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
				return false;

			// Only accept a non-empty import name
			if (attribName == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
				return value.ToString() != string.Empty;

			return true;
		}

		List<string> ITransformTableAdapter.GetDefaultAttributes()
		{
			return new List<string>() { { "hashcode" }, { GlobalResources.XML_ATTR_FLD_NAME }, { GlobalResources.XML_ATTR_FLD_TYPE }, { GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH }, { GlobalResources.XML_ATTR_FIX_READ_TRAN_POS } };
		}

		List<string> ITransformTableAdapter.GetFieldMapFields()
		{
			// Adds the on-change and import-name attributes to the five defaults. The field map
			// therefore has seven columns: hash code, name, type, length, position, on-change and
			// import name.
			List<string> def = ((ITransformTableAdapter)this).GetDefaultAttributes();
			def.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
			def.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);

			return def;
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
			throw new NotSupportedException();
		}

		bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
		{
			return false;
		}

		/// <summary>
		/// Unlike renaming, field selection is reported as supported for every record id.
		/// </summary>
		bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
		{
			return true;
		}

		bool ITransformTableAdapter.SupportsRenamableRecords()
		{
			return false;
		}

		List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
		{
			// Each input record maps to exactly one output record with the same id.
			return new List<string>( new string[]{inputRecordId});
		}

		List<string> ITransformTableAdapter.InputFieldKeyAttributes()
		{
			return new List<string>(new string[] { GlobalResources.XML_ATTR_FLD_NAME });
		}

		bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
		{
			throw new NotSupportedException();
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

		void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionList)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Field deletion is the only structural edit forwarded to the base. Adding, renaming or
		/// retyping fields, and adding, renaming or re-parenting records, all throw.
		/// </summary>
		void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
		{
			base.DeleteField(revision, revisionPropagateList);
		}

		void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
		{ }

		void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
		{
			throw new NotSupportedException();
		}

		void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
		{}

		void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
		{ }

		IOControllerType[] ITransformTableAdapter.SupportedIOControllers => new[] { IOControllerType.eFileController, IOControllerType.eHttpController, IOControllerType.eEmailController, IOControllerType.eTransactionController };

		bool ITransformTableAdapter.IsSortable { get { return true; } }
		/// <summary>
		/// Fields sort by their fixed read position treated as a long integer, so position 10
		/// orders after 9 rather than after 1 as text would.
		/// </summary>
		public TransformRecordFieldSort FieldSort
		{
			get
			{
				return new TransformRecordFieldSort(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, IntManFieldTypeEnum.eLongInt);
			}
		}


		#endregion

		#region		IReadInitiator

		/// <summary>
		/// Flat and ordered are the two hierarchy styles this reader offers.
		/// </summary>
		public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles => new List<eInputReaderHeirarchyType>(new eInputReaderHeirarchyType[] { eInputReaderHeirarchyType.eInputReaderHeirarchyFlat, eInputReaderHeirarchyType.eInputReaderHeirarchyOrdered });

		/// <summary>
		/// Fixed width fields are defined by position, not read from the data.
		/// </summary>
		public List<string> FieldNames()
		{
			throw new NotSupportedException();
		}

		public bool IsValidReadController()
		{
			// Validity is decided entirely by the IO controller adapter obtained from the
			// ReaderTransformAdapter base.
			IOControllerAdapter adapter = GetIOControllerAdapter();

			return adapter.IsValidController();
		}

		public List<string> OnChangeFieldValues()
		{
			List<string> results = new List<string>();

			// The file is loaded in both modes; in flat mode the list comes back empty.
			List<string> lines = LoadFile();

			if (IsHierarchical)
			{
				int rectypeLength = RecTypeFieldLength;
				// A hierarchical reader needs a positive record-type length. With the setup
				// default of 0 this check throws until the option is changed.
				ExceptionExtensions.Check<JobDefinitionException>(rectypeLength > 0, JobDefinitionRsrc.FIX_WIDTH_RDR_REC_TYPE_FLD_TOO_SHORT);

				// A negative header count is treated as 0, so scanning starts at the first line.
				// With 2 header rows it starts at index 2.
				int startingRow = HeaderRows > 0 ? HeaderRows : 0;
				int uniqueValues = 0;
				for (int i = startingRow; i < lines.Count; i++)
				{
					string line = lines[i];
					// Lines shorter than the record-type length are skipped rather than matched
					// partially.
					if (line.Length >= rectypeLength)
					{
						// Trailing spaces are trimmed. With a length of 3, the lines "HDR001" and
						// "D  xyz" yield "HDR" and "D".
						string onchangeVal = line.Substring(0, rectypeLength).TrimEnd();
						if (!results.Contains(onchangeVal))
						{
							// Only new distinct values count toward the limits; repeats of values
							// already found are ignored. The 65th distinct value, or any new value
							// longer than 250 characters, aborts detection with an exception.
							if (uniqueValues >= 64 || onchangeVal.Length > 250)
								throw new JobDefinitionException(GlobalResources.TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED);

							uniqueValues++;
							results.Add(onchangeVal);
						}
					}
				}

			}
			
			return results;
		}

		public void InitialiseTransformRecords()
		{
			if (IsHierarchical)
			{
				// Record ids equal the on-change values. If the transform already holds a record
				// with one of those ids, CreateHierarchicalRecordDefinition throws and the loop
				// stops, and records created earlier in the loop remain.
				List<string> onchangeValues = this.OnChangeFieldValues();
				foreach (string onchangeval in onchangeValues)
				{
					CreateHierarchicalRecordDefinition(onchangeval, onchangeval, false);
				}
			}
			else
			{
				// Creates one record under an id derived from DEFAULT_FLAT_DS_RECORD_ID.
				CreateFlatRecordDefinition(false);
			}

		}

		public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
		{
			return CreateFlatRecordDefinition(createDisconnected);
		}

		public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
		{
			// A null or empty override falls back to the on-change value, matching how
			// InitialiseTransformRecords names records.
			if (string.IsNullOrEmpty(recordIdOverride))
				recordIdOverride = onChangeFieldValue;

			return CreateHierarchicalRecordDefinition(recordIdOverride, onChangeFieldValue, createDisconnected);
		}

		public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
		{
			// Passes the old hierarchy style, the table adapter factory, this adapter and the
			// transform to ReaderDifferenceDetector, which produces the revision list.
			return ReaderDifferenceDetector.StructuralDifferences(oldHeirarchyType, _tableAdapterFactory,
				this, this.TransformDefinition);
		}
		/// <summary>
		/// Does nothing for fixed width readers.
		/// </summary>
		public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
		{ }

		#endregion

		#region		Private Methods

		private TransformRecordDefinition CreateFlatRecordDefinition(bool createDisconnected)
		{
			// The default flat id goes through GenerateUniqueRecordId, so repeated calls are not
			// tied to one literal id.
			string recordId = TransformDefinition.GenerateUniqueRecordId(DEFAULT_FLAT_DS_RECORD_ID);

			TransformRecordDefinition recordDefinition = null;
			// A disconnected record is built directly, with a freshly generated hash and spliced
			// parent fields, instead of through CreateTransformRecord as in the connected branch.
			if (createDisconnected)
			{
				recordDefinition = new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition);
				recordDefinition.HashCode = this.TransformDefinition.JobDefinition.GenerateHash();
				recordDefinition.SetRecordId(recordId);
				SpliceParentFields(recordDefinition);
			}
			else
			{
				recordDefinition = TransformDefinition.CreateTransformRecord(recordId);
			}

			return recordDefinition;
		}

		private TransformRecordDefinition CreateHierarchicalRecordDefinition(string recordId, string onChangeVal, bool createDisconnected)
		{
			#region		Check we dont already have a record Def

			// Unlike the flat path, the id is used as given, and an id already present throws
			// TFM_DEF_DUPLICATE_RECORD_ID.
			if (TransformDefinition.HasRecord(recordId))
				throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);

			#endregion

			#region		Create a record definition

			TransformRecordDefinition recordDefinition = null;
			if (createDisconnected)
			{
				recordDefinition = new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition);
				recordDefinition.HashCode = this.TransformDefinition.JobDefinition.GenerateHash();
				recordDefinition.SetRecordId(recordId);
			}
			else
			{
				recordDefinition = TransformDefinition.CreateTransformRecord(recordId);
			}
			#endregion

			#region		Create a rec type field definition

			// The record-type field is a string that starts at position 1 and spans
			// RecTypeFieldLength characters. That is the same prefix OnChangeFieldValues reads.
			TransformRecordField recTypeFld = recordDefinition.CreateField(recordDefinition.GenerateUniqueFieldName(JobDefinitionRsrc.FIX_WIDTH_REC_TYPE_FLD_NAME));
			recTypeFld.Type = IntManFieldTypeEnum.eString;
			recTypeFld.SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, DEF_REC_TYPE_FLD_STARTING_POS);
			recTypeFld.SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, RecTypeFieldLength);
			// A blank on-change value fails IsValidAttribute, so in that case the attribute is
			// left unset instead of being stored empty.
			if(((ITransformTableAdapter)this).IsValidAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, onChangeVal))
			{
				recTypeFld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, onChangeVal);
			}
			#endregion

			return recordDefinition;
		}

		private int HeaderRows
		{
			get
			{
				return TransformDefinition.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
			}
		}

		private int FooterRows
		{
			get
			{
				return TransformDefinition.Options.GetProperty<int>(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
			}
		}

		private int RecTypeFieldLength
		{
			get
			{
				// Like the other option properties here, this is read from Options on every
				// access, so option changes take effect on the next call.
				return TransformDefinition.Options.GetProperty<int>(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH);
			}
		}

		private bool IsHierarchical
		{
			get
			{
				// Any style other than flat, including ordered, counts as hierarchical.
				return TransformDefinition.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS) != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
			}
		}

		/// <summary>
		/// Protected version of LoadFile to allow subclasses to insert a file.
		/// </summary>
		protected virtual List<string> LoadFile()
		{
			// The last FooterRows lines of the data are held back in a queue and never reach the
			// result.
			int footerLength = FooterRows;
			List<string> file = new List<string>();
			Queue<string> footerStore = null;


			IOControllerAdapter adapter = GetIOControllerAdapter();
			adapter.ResetController(_transactionProvider.GetTransaction());

			// Empty text chunks are skipped. The first non-empty chunk is split into lines by
			// CSVParser, and the loop then breaks, so only that chunk contributes lines.
			while (!adapter.EOF)
			{
				string line = adapter.FetchNextTextData();
				if (string.IsNullOrEmpty(line))
					continue;


				CSVParser parser = new CSVParser(line,string.Empty, true);
				if (footerLength > 0)
				{
					footerStore = new Queue<string>();

					for (int i = 0; i < footerLength; i++)
					{
						if (parser.EOF)
							return file;

						// The first field of each parsed line is kept. The queue is first filled
						// with footerLength lines; if the data runs out before that, an empty list
						// is returned.
						footerStore.Enqueue(parser.NextLine()[0]);
					}
				}

				while (!parser.EOF)
				{
					if (footerLength > 0)
					{
						// Each new line pushes out the oldest held line into the result, so the
						// last footerLength lines stay queued and are dropped. With 2 footer rows
						// and lines A to E, A and B fill the queue, C releases A, D releases B, E
						// releases C, and the result is A, B, C.
						footerStore.Enqueue(parser.NextLine()[0]);
						file.Add(footerStore.Dequeue());
					}
					else
						file.Add(parser.NextLine()[0]);
				}

				break;
			}

			return file;
		}

		#endregion
	}
}

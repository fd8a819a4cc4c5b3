/*
 * Adapts a parameter-reader transform for the table layer. It works with one flat record whose
 * fields are fixed system fields, named from the system field prefix plus LASTRUNDATE and JOBID.
 * CreateFieldsInRecordDefinition builds that record either inside the transform or detached from
 * it, and the initialise, generate and parent-field methods all go through it.
 * GenerateDifferenceList compares the stored record with FieldNames to produce field revisions.
 * Most other adapter queries return fixed answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
  /// <summary>
  /// TFM Table Adapter for handling table aspects of the database ( records and fields ).
  /// </summary>
  internal class ParameterReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
  {
    #region Constants

    #region originally derived from ReaderSetup

    /// <summary>
    /// supported IO Controller(s)
    /// </summary>
    public IOControllerType[] SupportedIOControllers { get; } =
      {IOControllerType.eParameterController };

    /// <summary>
    /// supported hierarchical style(s)
    /// </summary>
    public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles { get; } 
      = new List<eInputReaderHeirarchyType> { eInputReaderHeirarchyType.eInputReaderHeirarchyFlat};
    #endregion

    #region base setup

    private const string LAST_RUN_FLD = "LASTRUNDATE";
    private const string JOB_ID_FLD = "JOBID";
    // defaults
    private const string DEFAULT_RECORD_ID = "Record";

    #endregion
    /// <summary>
    /// Each full field name is the system field prefix followed by the short name, and FieldNames
    /// returns the two full names in this order.
    /// </summary>
    public static string LAST_RUN_FLD_ID { get; } = $"{GlobalResources.TFM_SYSTEM_FLD_IDENT_FULL_PFX}{LAST_RUN_FLD}";

    public static string JOB_ID_FLD_ID { get; } = $"{GlobalResources.TFM_SYSTEM_FLD_IDENT_FULL_PFX}{JOB_ID_FLD}";
    #endregion Constants

    #region Constructors

    public ParameterReaderTransformAdapter(TransformDefinition transformDefinition, IInputTransactionProvider transactionProvider) : base(transformDefinition, null)
    {
    }


    #endregion Constructors

    #region Methods

    public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
    {
    }
    /// <summary>
    /// Only the map import flag attribute is refused, whatever its value.
    /// CreateFieldsInRecordDefinition sets that flag on every field itself.
    /// </summary>
    public  bool IsValidAttribute(string attribName, object value)
    {
      if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
      {
        return false;
      }
      return true;
    }   

    public List<string> GetDefaultAttributes()
    {
      // "hashcode" is written literally here, while the name and type attribute names come from
      // GlobalResources.
      return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE};
    }

    public List<string> GetFieldMapFields()
    {
      // GetDefaultAttributes builds a new list on each call, so adding the import flag leaves
      // later default lists unchanged.
      var list = GetDefaultAttributes();
      list.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
      return list;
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
    /// Each input record maps to one output with the same id, e.g. "Record" gives ["Record"].
    /// </summary>
    public List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
    {
      return new List<string> {inputRecordId};
    }

    /// <summary>
    /// IntMan Field Definition
    /// </summary>
    /// <param name="recordId"></param>
    /// <returns></returns>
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

    /// <summary>
    /// Define the ability to Rename Records of a particular type.
    /// </summary>
    /// <returns></returns>
    public bool SupportsRenamableRecords()
    {
      return false;
    }

    public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
    {
      // Both arguments are ignored, and the record is built detached so the transform's own
      // records are not touched.
      return CreateFieldsInRecordDefinition(true);
    }

    #endregion Methods

    #region reader setup methods

    /// <summary>
    /// only include fields specified in transform
    /// </summary>
    /// <returns></returns>
    public List<string> InputFieldKeyAttributes()
    {
      return new List<string>{GlobalResources.XML_ATTR_FLD_NAME};
    }

    /// <summary>
    /// The field set is fixed by FieldNames, so this always throws NotSupportedException.
    /// </summary>
    public TransformRecordField AddField(RecordRevision revision, RevisionList revisionPropagateList)
    {
        // formats cannot be added, they are managed
      throw new NotSupportedException();
    }

    public bool IsSortable
    {
      get; }

    public TransformRecordFieldSort FieldSort { get; }

    /// <summary>
    /// Every difference check and record build reads this list, so overriding it changes which
    /// system fields exist.
    /// </summary>
    public virtual List<string> FieldNames()
    {
      return new List<string> {LAST_RUN_FLD_ID, JOB_ID_FLD_ID};
    }

    protected virtual List<string> FieldNames(string onChangeFieldValue)
    {
      // There are no on-change values (OnChangeFieldValues is empty), so every variant shares one
      // field list.
      return FieldNames();
    }

    public virtual bool IsValidReadController()
    {
      return true;
    }

    public List<string> OnChangeFieldValues()
    {
      return new List<string>();
    }

    public void InitialiseTransformRecords()
    {
      // Writes the fields into the transform's own top record, first creating a "Record" record if
      // there is no top record.
      CreateFieldsInRecordDefinition(false);
    }

    public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
    {
      return CreateFieldsInRecordDefinition(createDisconnected);
    }

    public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
    {
      // onChangeFieldValue and recordIdOverride play no part, so the record id follows the rules
      // in CreateFieldsInRecordDefinition.
      return CreateFieldsInRecordDefinition(createDisconnected);
    }

    public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
    {
      // an empty transformDefinition means there is nothing to compare, so 
      // initialise fields and send back as revision that transform records don't exist

      if(TransformDefinition.TransformRecordCount() == 0)
      {
        // After this the transform holds the default record with both system fields. The single
        // NoTransformRecordDefinition revision tells the caller there was no earlier definition to
        // compare against.
        InitialiseTransformRecords();
        return new RevisionList {new RecordRevision(RevisionType.NoTransformRecordDefinition)};
      }

      // oldHeirarchyType plays no part, and only the top record is compared because the hierarchy
      // is flat.
      return GenerateDifferences(TransformDefinition.TopRecordDefinition);
    }

    /// <summary>
    /// Fields are matched by name only. Results are appended to the caller's list, all under
    /// existingDefinition's record id and the string type, and only deletions carry a message.
    /// </summary>
    public void RecordDifferenceList( TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList )
    {
      // find fields that are missing ( new ) in the transform
      revisionList.AddRange( newDefinition.Where( fldDef => !existingDefinition.HasField( fldDef.Name ) ).Select( fldDef => new RecordRevision( fldDef.Name, string.Empty, RevisionType.NewField )
      {
        RecordId = existingDefinition.RecordId,
        FieldType = IntManFieldTypeEnum.eString,
      } ) 
        );

      // find fields that are defunct in the transform ( still exist though, must be managed )
      revisionList.AddRange( existingDefinition.Where( fldDef => !newDefinition.HasField( fldDef.Name ) ).Select( fldDef => new RecordRevision( 
        fldDef.Name, string.Empty, RevisionType.DeleteField )
      {
        RecordId = existingDefinition.RecordId,FieldType = IntManFieldTypeEnum.eString,  Message = string.Format( GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldDef.Name ) ,
      } )
      );
    }

    /// <summary>
    /// Unlike RecordDifferenceList, names already supplied by ParentFields are skipped in both
    /// directions. Example: existing fields {A, &lt;prefix&gt;JOBID} with no parent fields give a
    /// DeleteField for A, then a NewField for &lt;prefix&gt;LASTRUNDATE.
    /// </summary>
    private RevisionList GenerateDifferences(TransformRecordDefinition existingDefinition)
    {

      var fieldList = FieldNames();

      var revisionList = new RevisionList();
      // find transform fields that are no longer provided
      revisionList.AddRange(existingDefinition.Where(fldDef =>
          !ParentFields.Any(parentFldDef => parentFldDef.Name == fldDef.Name) && !fieldList.Contains(fldDef.Name)).Select(fldDef => new RecordRevision(
          fldDef.Name, string.Empty, RevisionType.DeleteField)
          {RecordId = existingDefinition.RecordId, Message = string.Format(JobDefinitionRsrc.HIERARCHICAL_READER_FIELD_NOT_DETECTED, fldDef.Name)}));

      // find new fields from input source
      revisionList.AddRange(fieldList.Where(fldName => !ParentFields.Any(parentFldDef => parentFldDef.Name == fldName) && !existingDefinition.HasField(fldName)).Select(fldName => new RecordRevision(
              fldName, string.Empty, RevisionType.NewField)
      {
        RecordId = existingDefinition.RecordId,
        FieldType = IntManFieldTypeEnum.eString
      }));
      return revisionList;

    }

    private TransformRecordDefinition CreateFieldsInRecordDefinition(bool createDisconnected)
    {

      TransformRecordDefinition recordDef;
      // When detached, the new record is tied to the transform but gets a fresh job hash and the
      // id "Record".
      if(createDisconnected)
      {
        recordDef = new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition)
        {
          HashCode = TransformDefinition.JobDefinition.GenerateHash()
        };
        recordDef.SetRecordId(DEFAULT_RECORD_ID);
      }
      else

      {
        // check if it exists and if not, add default record id
        recordDef = TransformDefinition.TopRecordDefinition ?? TransformDefinition.CreateTransformRecord(DEFAULT_RECORD_ID);
      }


     // Each fixed field is created as a string and given the map import flag set to true.
     foreach(var fieldName in FieldNames())
     {
          TransformRecordField field = recordDef.CreateField(fieldName);
          field.Type = IntManFieldTypeEnum.eString;
          field.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
      }
      return recordDef;
    }
    #endregion
  }
}

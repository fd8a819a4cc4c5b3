using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
  /// <summary>
  /// Used as the default Table Adapter for the Base Transform build class.
  /// </summary>
  internal class PassThroughTableAdapter : TableAdapter
  {
    #region Constructors

    public PassThroughTableAdapter(TransformDefinition transformDefinition) : base(transformDefinition)
    {
    }

    public override bool RecordPropagatesToChildTransform(string parentRecordId)
    {
      return true;
    }

    public override List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
    {
      return new List<string> {inputRecordId};
    }
    #endregion Constructors

    /// <summary>
    /// The record and field must both exist; otherwise this throws a null reference before the
    /// revision is forwarded.
    /// </summary>
    public override void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
    {
      TransformDefinition.RecordDefById(revision.RecordId).FieldByName(revision.FieldName).Name = revision.NewFieldName;
      revisionPropagateList.Add(revision);
    }

    public override TransformRecordField AddField(string recordId, RecordRevision revision)
    {
      TransformRecordField field = TransformDefinition[revision.RecordId].CreateField(revision.FieldName, revision.FieldHash);
      field.Type = revision.FieldType;
      ((ITransformTableAdapter) this).InitialiseField(field, false);
      return field;
    }

    /// <summary>
    /// When the record or field is missing, the revision is dropped and not forwarded.
    /// </summary>
    public override void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
    {
      if(!TransformDefinition.HasRecord(revision.RecordId))
      {
        return;
      }

      TransformRecordDefinition recordDef = TransformDefinition[revision.RecordId];

      if(!recordDef.HasField(revision.FieldName))
      {
        return;
      }
      recordDef.DeleteFieldByName(revision.FieldName);
      revisionPropagateList.Add(revision);
    }

    public override void RenameRecord(RecordRevision revision)
    {
      // do nothing, the mapped TFM will ignore this but the output writer will need to know this.
    }

    public override void AddRecord(RecordRevision revision)
    {
      // Intentionally left blank.
    }

    /// <summary>
    /// The revision is forwarded even when the record is missing here, so children still get the
    /// parent change.
    /// </summary>
    public override void ChangeRecordParentId(RecordRevision revision, RevisionList revisionPropagateList)
    {
      TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(revision.RecordId);
      if(recordDef != null)
      {
        recordDef.SetParentRecordId(revision.NewParentId);
      }
      revisionPropagateList.Add(revision);
    }

    public override void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
    {
      TransformDefinition.RecordDefById(revision.RecordId).FieldByName(revision.FieldName).Type = revision.FieldType;
      revisionPropagateList.Add(revision);
    }

    public override void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
    {
    }

    public override void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
    {
      // A missing record is reported as a JobDefinitionException before the field lookup.
      var recordDef = TransformDefinition.RecordDefById(revision.RecordId);

      ExceptionExtensions.Check<JobDefinitionException>(recordDef!=null, JobDefinitionRsrc.REV_PROP_RECORD_ID_INVALID, TransformDefinition.TransformId, revision.RecordId);

      // once a field is removed, the revision is still output for the child transformation ( so it can handle it ),
      // however this TFM doesn't really care about it after it is deleted. Furthermore, another revision could be generated
      // later that 'renames back to the original name' , but this TFM doesn't care about that either, the TransformAdapter will
      // determine if a field can be deleted ( from existing mapped transforms ), but that's all we care about. All the fields here need to be 'as is'
      // because of the ability to reattach the same output stream to a newly requested transform ( which will then differenciate itself )
      if( recordDef.HasField(revision.FieldName))
      {
        var field = recordDef.FieldByName(revision.FieldName);
        field.HashCode = revision.NewFieldHash;
        revisionPropagateList.Add(revision);
      }
    }

    /// <summary>
    /// This needs an aggregate of exactly two revisions: item 0 is the target field and item 1 is
    /// the source field.
    /// </summary>
    public override void SwapFieldHash( RecordRevision revision, RevisionList revisionPropagateList )
    {
      var aggRevision = revision as AggregateRevision;
      ExceptionExtensions.Check<JobDefinitionException>(aggRevision != null && aggRevision.RevisionType == RevisionType.SwapFieldHash && aggRevision.Count == 2, JobDefinitionRsrc.REV_PROP_FLD_HASH_SWAP_AGG_ARG );

      // get a temporary hashcode that can be used to swap over
      TransformRecordDefinition recordDef = TransformDefinition.RecordDefById( revision.RecordId );
      var toField = recordDef.FieldByName(aggRevision[0].FieldName);
      var fromField = recordDef.FieldByName( aggRevision[1].FieldName);

      // A fresh hash goes on the target field first, so the two fields never share a hash while
      // the values are swapped.
      toField.HashCode = TransformDefinition.JobDefinition.GenerateHash();  // place a hash over the toField that
      fromField.HashCode = aggRevision[1].NewFieldHash;                     // becomes the from value.
      toField.HashCode = aggRevision[0].NewFieldHash;                       // then convert back the toField into

      revisionPropagateList.Add( revision );
    }

  }
}

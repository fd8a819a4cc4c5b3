/*
 * Contract for applying revisions to a transform: adding, renaming and deleting fields and
 * records, and changing field types, field and record hashes and parent ids. Most change methods
 * take a RevisionList called a propagate list alongside the revision being applied. The remaining
 * members map input record ids to output record ids, decide automatic record adds, and report
 * whether records and fields can be renamed or fields selected.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
   public interface IRevisionExecutor
   {
      void                                 InitialiseField(TransformRecordField fld, bool initialisingTransform);
      TransformRecordField                 AddField(string recordId, RecordRevision revision);
      void                                 RenameField(RecordRevision revision, RevisionList revisionPropagateList);
      void                                 DeleteField(RecordRevision revision, RevisionList revisionPropagateList);
      void                                 ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList);
      void                                 ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList);
      void                                 ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList);
      TransformRecordDefinition            AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId);
      void                                 RenameRecord(RecordRevision revision);
      void                                 OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList);
      void                                 ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList);
      /// <summary>
      /// Returns a list because one input record id can map to several output record ids.
      /// </summary>
      List<string>                         TranslateInputRecordIdToOutputs(string inputRecordId);
      bool                                 AutoAddRecordToTransform(string parentRecordId);
      bool                                 SupportsRenamableRecords();
      bool                                 SupportsRenamableFields(string recordId);
      bool                                 SupportsSelectableFields(string recordId);
   }
}

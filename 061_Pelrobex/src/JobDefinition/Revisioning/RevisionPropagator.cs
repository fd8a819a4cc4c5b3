/*
 * Applies record revisions to a transform, then pushes the resulting revisions down the job's
 * transform tree. PropagateRevision wraps the work in job-definition transactions and can first
 * run the revisions on the entry transform itself. It then recursively runs each level's output on
 * every child transform until a level yields nothing. ExecuteRevisions maps each revision type to
 * a command and runs it in both RevisionPass values, collecting the revisions each command passes
 * on. LowerRevisions folds a DeleteField and NewField pair on the same hash into one
 * ChangeFieldHash.
 */
using System.Linq;
using Pelrobex.Resources;
namespace Pelrobex.JobDefinition.Revisioning;

public class RevisionPropagator
{
    private readonly TableAdapterFactory _tableAdapterFactory;
    private readonly TransformDefinition _entryTfmDef;
    private readonly JobDefinition _jobDef;

    /// <summary>
    /// The job definition is read once from the entry transform, and every child lookup uses it.
    /// </summary>
    public RevisionPropagator(TableAdapterFactory tableAdapterFactory,TransformDefinition entryTfmDef)
    {
        _tableAdapterFactory = tableAdapterFactory;
        _entryTfmDef = entryTfmDef;
        _jobDef = _entryTfmDef.JobDefinition;
    }
    public void PropagateRevision(RecordRevision revision, bool includeCurrent)
    {
        var revisions = new RevisionList();
        revisions.Add(revision);
        PropagateRevision(revisions, includeCurrent);
    }

    /// <summary>
    /// With includeCurrent false, the entry transform is left alone and the given revisions go
    /// straight to its children. With true, they run on the entry transform first, and only what
    /// its commands return is passed on. A null adapter falls back to the factory's adapter for the
    /// entry transform.
    /// </summary>
    public void PropagateRevision(RevisionList revisions,bool includeCurrent,ITransformTableAdapter transformTableAdapter = null)
    {
        try
        {
            _entryTfmDef.JobDefinition.BeginTransaction();
            if (includeCurrent)
            {
                transformTableAdapter = transformTableAdapter ?? _tableAdapterFactory.Get(_entryTfmDef);
                RevisionList revisionPropagateList= ExecuteRevisions(revisions, _entryTfmDef, transformTableAdapter);
                PropagateChangesToTransforms(revisionPropagateList, _entryTfmDef.TransformId);
            }
            else
            {
                PropagateChangesToTransforms(revisions, _entryTfmDef.TransformId);
            }
            //Finish
            _entryTfmDef.CommitChanges();
            _entryTfmDef.JobDefinition.CommitChanges();
        }
        catch (System.Exception)
        {
            // Any failure rolls back the entry transform and the job definition, then rethrows the
            // original exception.
            _entryTfmDef.RollBack();
            _entryTfmDef.JobDefinition.RollBack();
            throw;
        }
    }

    /// <summary>
    /// Depth-first: every child of transformId gets the same revisions. A child's own output goes
    /// on to its children only when it is non-empty, so recursion stops at leaves or when commands
    /// produce nothing more.
    /// </summary>
    private void PropagateChangesToTransforms(RevisionList revisions, string transformId)
    {
        foreach (var childDef in _jobDef.TransformsByParent(transformId))
        {
            var transformTableAdapter = _tableAdapterFactory.Get(childDef);
            RevisionList revisionPropagateList=
                ExecuteRevisions(revisions,childDef,transformTableAdapter);
            if(revisionPropagateList.Count>0)
            {
                PropagateChangesToTransforms(revisionPropagateList, childDef.TransformId);
            }
        }
    }
    /// <summary>
    /// Enumerating revisions sorts them by RevisionType, so within each pass commands run in enum
    /// order: ParentIdChange (3) before NewField (4) before DeleteRecord (10).
    /// </summary>
    private RevisionList ExecuteRevisions(RevisionList revisions,TransformDefinition childDef,ITransformTableAdapter transformTableAdapter)
    {
        try
        {
            childDef.BeginTransaction();
            var revisionPropagateList = new RevisionList();
            RevisionPass[] passes =
            {
                RevisionPass.FirstPass, RevisionPass.SecondPass
            };
            // Each revision is seen in both passes. The command receives the pass and acts on it,
            // and the revisions it returns from both passes are gathered into one list.
            foreach (RevisionPass pass in passes)
            {
                foreach (var rev in revisions)
                {
                    RevisionCommand revCommand;
                    switch (rev.RevisionType)
                    {
                        case RevisionType.NewRecord:
                            revCommand = new AddRecordCommand();
                            break;
                        case RevisionType.RenameRecord:
                            revCommand = new RenameRecordCommand();
                            break;
                        case RevisionType.DeleteRecord:
                            revCommand = new DeleteRecordCommand();
                            break;
                        case RevisionType.ParentIdChange:
                            revCommand = new ChangeParentIdCommand();
                            break;
                        case RevisionType.DeleteField:
                            revCommand = new DeleteFieldCommand();
                            break;
                        case RevisionType.ChangeFldType:
                            revCommand = new ChangeFieldTypeCommand();
                            break;
                        case RevisionType.NewField:
                            revCommand = new AddFieldCommand();
                            break;
                        case RevisionType.RenameField:
                            revCommand = new RenameFieldCommand();
                            break;
                        case RevisionType.ChangeRecordHash:
                            revCommand = new ChangeRecordHashCommand();
                            break;
                        case RevisionType.ChangeFieldHash:
                        case RevisionType.SwapFieldHash:
                            revCommand = new ChangeFieldHashCommand();
                            break;
                        case RevisionType.ChangeFieldMap:
                            revCommand = new ChangeFieldMapCommand();
                            break;
                        case RevisionType.ChangeFieldAttributes:
                            revCommand = new ChangeFieldAttributesCommand();
                            break;
                        // NoTransformRecordDefinition and StructureChange have no command and are
                        // skipped.
                        default:
                            revCommand = null;
                            break;
                    }
                    if (revCommand != null)
                    {
                        revCommand.Execute(transformTableAdapter, childDef, rev, pass);
                        revisionPropagateList.AddRange(revCommand.RevisionsToPropagate);
                    }
                }
            }

            return revisionPropagateList;
        }
        finally
        {
            // The child's changes are committed even when a command throws; the exception then
            // carries on to PropagateRevision's catch.
            childDef.CommitChanges();
        }
    }
    /// <summary>
    /// Example: DeleteField (FieldHash H, FieldName F) with NewField (NewFieldHash H) yields one
    /// ChangeFieldHash with FieldHash H, FieldName F and NewFieldHash H. Every other revision is
    /// copied through. Items are added in reverse of the array order, but enumerating the result
    /// sorts it again.
    /// </summary>
    public static RevisionList LowerRevisions(RevisionList revisions)
    {
        //first check Those that are changes are not deleted for example NewField followed by DeleteField
        RevisionList lower=new RevisionList();
        //iterate backwards so as to remove duplicate
        RecordRevision[] snapshot = revisions.ToArray();
        for (int i = snapshot.Length - 1; i >= 0; i--)
        {
            RecordRevision item = snapshot[i];
            RecordRevision fldSwap;
            // The DeleteField half of a pair returns true with no replacement and is dropped; the
            // NewField half supplies the ChangeFieldHash.
            if (IsFieldSwap(revisions, item, out fldSwap))
            {
                if (fldSwap != null)
                {
                    //only add if delete first, otherwise we will remove on the AddField
                    //by detecting the NetFieldHash
                    lower.Add(fldSwap);
                }
                
            }
            else
            {
                lower.Add(item);
            }
        }
        return lower;
    }

    /// <summary>
    /// Returns false for types other than NewField and DeleteField, and for revisions with no
    /// partner. A pair matches a NewField's NewFieldHash against a DeleteField's FieldHash, and
    /// only the first match is used.
    /// </summary>
    private static bool IsFieldSwap(RevisionList revisionList, RecordRevision recordRevision, out RecordRevision fieldSwapRevision)
    {
        fieldSwapRevision = null;
        if (recordRevision.RevisionType != RevisionType.NewField && recordRevision.RevisionType != RevisionType.DeleteField)
        {
            return false;
        }
        RecordRevision deleteFldRevision=null;
        if (recordRevision.RevisionType == RevisionType.NewField)
        {
            //Delete field must be processed first
            deleteFldRevision = revisionList.FirstOrDefault(
                rev => rev.RevisionType == RevisionType.DeleteField && recordRevision.NewFieldHash == rev.FieldHash);
            if (deleteFldRevision == null)
            {
                return false;
            }
        }
        else
        {
            var newFld = revisionList.FirstOrDefault(rev =>
                rev.RevisionType == RevisionType.NewField && recordRevision.FieldHash == rev.NewFieldHash);
            return newFld != null;
        }
        fieldSwapRevision = new RecordRevision(RevisionType.ChangeFieldHash)
        {
            FieldHash = deleteFldRevision.FieldHash,
            FieldName = deleteFldRevision.FieldName,
            NewFieldHash = recordRevision.NewFieldHash
        };
        return true;
    }
}

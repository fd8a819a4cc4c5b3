/*
 * Base of the revision commands. Execute stores the adapter and whether it supports renamable
 * records. Derived commands fill the propagation list, which callers read afterwards through
 * RevisionsToPropagate.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    class RevisionCommand
    {
        protected ITransformTableAdapter _adapter;
        protected bool _supportRenamableRecords;
        protected string _tfmId;

        /// <summary>
        /// The list is created once per instance and never cleared here. Reusing a command
        /// therefore accumulates revisions across Execute calls.
        /// </summary>
        protected RevisionList _revisionsToPropagate = new RevisionList();


        public RevisionList RevisionsToPropagate
        {
            get
            {
                return _revisionsToPropagate;
            }
        }
        public virtual void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            _adapter = transformTableAdapter;
            _supportRenamableRecords = _adapter.SupportsRenamableRecords();
        }
    }
}

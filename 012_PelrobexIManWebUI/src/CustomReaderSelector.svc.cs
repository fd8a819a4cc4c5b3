using System;
using System.Linq;
using System.ServiceModel.Activation;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Service;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

namespace Pelrobex.IManWebUI
{
    // NOTE: If you change the class name "CustomReaderSelector" here, you must also update the reference to "CustomReaderSelector" in Web.config.
    // NOTE: In order to launch WCF Test Client for testing this service, please select CustomReaderSelector.svc or CustomReaderSelector.svc.cs at the Solution Explorer and start debugging.
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class CustomReaderSelector : ICustomReaderSelector
    {
        private readonly JobDefinition.JobDefinition _jobDef;
        private readonly IConnectorMetaPresenter _metaPresenter;
        private readonly TableAdapterFactory _tableAdapterFactory;

        //constructor used by wcf
        public CustomReaderSelector(TableAdapterFactory tableAdapterFactory)
        {
            // Captures the session's job definition when WCF builds the instance, which needs
            // ASP.NET compatibility mode, as required by the class attribute.
            _jobDef = HttpSessionHelper.JobDefinition;
            _metaPresenter = PresenterClientProxy.Instance;
            _tableAdapterFactory = tableAdapterFactory;
        }

        //constructor used by testing
        internal CustomReaderSelector(JobDefinition.JobDefinition jobDef, IConnectorMetaPresenter metaPresenter)
        {
            _jobDef = jobDef;
            _metaPresenter = metaPresenter;
        }

        //WebMethod
        public void ProcessCheckChanged(string checkChangedItem)
        {
            // The payload carries the transform hash, the record id in Value, and Checked to
            // choose add or delete.
            var jsoItem = JSONConverter.DeserializeObject<CheckedChangedItem>(checkChangedItem);
            var tfmDef = _jobDef.TransformDefinitionByHash(jsoItem.TransformHash);

            var recordAttrib = _metaPresenter.Views(tfmDef.JobDefinition.JobId, tfmDef.HashCode).FirstOrDefault(recAttrib => recAttrib.Id == jsoItem.Value);
            // Throws ArgumentException when the record id is not among the transform's views; the
            // message names the attempted add or delete.
            ExceptionExtensions.Check<ArgumentException>(recordAttrib != null, string.Format(Resources.Exceptions.CUSTOM_RDR_INVALID_RECORD_ID, jsoItem.Checked ? Resources.Exceptions.CUSTOM_RDR_INVALID_RECORD_ADD_MSG : Resources.Exceptions.CUSTOM_RDR_INVALID_RECORD_DELETE_MSG, jsoItem.Value));

            if (jsoItem.Checked)
                CascadeAdd(tfmDef, recordAttrib);
            else
                CascadeDelete(tfmDef, recordAttrib);
        }

        private void CascadeAdd(TransformDefinition tfmDef, RecordAttributes recordAttribute)
        {
            //first deal with parent
            var parentRecordAttributes = _metaPresenter.Views(tfmDef.JobDefinition.JobId, tfmDef.HashCode).Where(recAttrib => recAttrib.Id == recordAttribute.ParentId);
            foreach (var parentRecAttrib in parentRecordAttributes)
                CascadeAdd(tfmDef, parentRecAttrib);

            // Records already in the transform are skipped, which also stops re-adding parents
            // shared by several children.
            if (tfmDef.HasRecord(recordAttribute.Id)) return;

            ((CustomReaderAdapter)LoadReadInitiator(tfmDef)).CreateRecDef(recordAttribute);

            var recordDefinition = tfmDef[recordAttribute.Id];

            // The revision carries the parent id and hash read back from the newly created record
            // definition.
            var revision = new RecordRevision(RevisionType.NewRecord) { RecordId = recordAttribute.Id, ParentId = recordDefinition.ParentRecordId, RecordHash = recordDefinition.HashCode };
            var propagator = new RevisionPropagator(_tableAdapterFactory, tfmDef);

            //propagate the changes to the transform since we are adding a new record
            propagator.PropagateRevision(revision, false);
        }

        private void CascadeDelete(TransformDefinition tfmDef, RecordAttributes recordAttribute)
        {
            // Children are deleted first, depth-first, so each subtree is removed before its
            // parent.
            foreach (var childRecAttrib in _metaPresenter.Views(tfmDef.JobDefinition.JobId, tfmDef.HashCode).Where(recAttrib => recAttrib.ParentId == recordAttribute.Id))
                CascadeDelete(tfmDef, childRecAttrib);

            // Unlike add, delete does not check that the record is present before propagating the
            // revision.
            var revision = new RecordRevision(RevisionType.DeleteRecord) { RecordId = recordAttribute.Id };

            var tableAdapter = _tableAdapterFactory.Get(tfmDef);

            var propagator = new RevisionPropagator(_tableAdapterFactory, tfmDef);
            //propagate the changes to the transform since we are removing a record and its children
            propagator.PropagateRevision(revision, true);
        }

        private IReadInitiator LoadReadInitiator(TransformDefinition tfmDef)
        {
            var retVal = _tableAdapterFactory.Get(tfmDef);
            return (IReadInitiator)retVal;
        }
    }
}

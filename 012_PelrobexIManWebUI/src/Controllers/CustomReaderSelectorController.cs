/*
 * Handles a checkbox change from the custom reader selector UI by adding or removing one record
 * definition, together with related records, in a transform of the job definition taken at
 * construction. ProcessCheckChanged checks the transform hash and the record id against the record
 * attributes that the metadata service returns for that transform, then calls CascadeAdd or
 * CascadeDelete. Adding walks up parent ids so that ancestors are created before the record.
 * Deleting walks down to child records so that descendants are removed before the record. Each
 * change is passed as a RecordRevision to a RevisionPropagator built over the shared table adapter
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Pelrobex.Connectors;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Extenders;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.CustomReader;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Xml;
using System.Data;
using System.Web.Http;

namespace Pelrobex.IManWebUI.Controllers
{
	/// <summary>
	/// This class processes record selection changes made in the custom reader Web UI. 
	/// </summary>
	[RoutePrefix(@"api/customreaderselector")]
	public class CustomReaderSelectorController : ApiController
	{
        private readonly JobDefinition.JobDefinition _jobDef;
		private readonly IMetaDataClient _metaDataClient;
        private readonly TableAdapterFactory _tableAdapterFactory;

        public CustomReaderSelectorController(IMetaDataClient metaDataClient, TableAdapterFactory tableAdapterFactory, ILoadedJobDefinitionManager loadedJobDefinitionManager)
        {
            // The job definition is read once for each controller instance, and every later lookup
            // by transform hash goes against it.
            _jobDef = loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            _metaDataClient = metaDataClient;
            _tableAdapterFactory = tableAdapterFactory;
        }

        /// <summary>
		/// This method is invoked from the UI as a result of a checkbox clicked event propagation without postback.
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		[HttpPost]
        [Route(@"processcheckchanged")]
        public async Task<GenericResult> ProcessCheckChanged([FromBody] ProcessCheckChangedRequest request)
		{
            // The changed item arrives as a JSON string inside the request body and is
            // deserialized separately. Checked chooses add or delete, and Value is the record id.
            CheckedChangedItem item = JSONConverter.DeserializeObject<CheckedChangedItem>(request.CheckChangedItem);
            
            //Need to exist:
            _jobDef.HasTransformByHash(item.TransformHash).Check<ArgumentException>(string.Format(Exceptions.CUSTOM_RDR_INVALID_TFM_HASH, item.Checked ? Exceptions.CUSTOM_RDR_INVALID_RECORD_ADD_MSG : Exceptions.CUSTOM_RDR_INVALID_RECORD_DELETE_MSG, item.Value));
            var tfmDef = _jobDef.TransformDefinitionByHash(item.TransformHash);
            // The metadata service is queried for the transform's record attributes. An id that is
            // not in that list fails the check below with an ArgumentException, so nothing is
            // changed.
            var recordAttribute = RecordAttributesFromService(tfmDef).FirstOrDefault(recAttrib => recAttrib.Id == item.Value);
            (recordAttribute != null).Check<ArgumentException>(string.Format(Exceptions.CUSTOM_RDR_INVALID_RECORD_ID, item.Checked ? Exceptions.CUSTOM_RDR_INVALID_RECORD_ADD_MSG : Exceptions.CUSTOM_RDR_INVALID_RECORD_DELETE_MSG, item.Value));

            if (item.Checked)
                CascadeAdd(tfmDef, recordAttribute);
            else
                CascadeDelete(tfmDef, recordAttribute);

            return await Task.FromResult(new GenericResult { OK = true });
        }

        private void CascadeAdd(TransformDefinition tfmDef, RecordAttributes recordAttribute)
        {
            // Recurses to the parent first. For C under B under A, checking C adds A, then B, then
            // C, and skips any record already present. The attribute list is fetched again on each
            // call, and the recursion ends only if the parent ids form no cycle.
            foreach (var ra in RecordAttributesFromService(tfmDef).Where(recAttrib => recAttrib.Id == recordAttribute.ParentId))
                CascadeAdd(tfmDef, ra);

            if (!tfmDef.HasRecord(recordAttribute.Id))
            {
                ((CustomReaderAdapter)LoadReadInitiator(tfmDef)).CreateRecDef(recordAttribute);
                var recDef = tfmDef[recordAttribute.Id];
                var rr = new RecordRevision(RevisionType.NewRecord) { RecordId = recordAttribute.Id, ParentId = recDef.ParentRecordId, RecordHash = recDef.HashCode };
                new RevisionPropagator(_tableAdapterFactory, tfmDef).PropagateRevision(rr, false);
            }
        }

        private void CascadeDelete(TransformDefinition tfmDef, RecordAttributes recordAttribute)
        {
            // Children are deleted before their parent. Unchecking A, with child B and grandchild
            // C, propagates C, then B, then A.
            foreach (var ra in RecordAttributesFromService(tfmDef).Where(recAttrib => recAttrib.ParentId == recordAttribute.Id))
                CascadeDelete(tfmDef, ra);

            var rr = new RecordRevision(RevisionType.DeleteRecord) { RecordId = recordAttribute.Id };

            _tableAdapterFactory.Get(tfmDef);
            new RevisionPropagator(_tableAdapterFactory, tfmDef).PropagateRevision(rr, true);
        }

        private List<RecordAttributes> RecordAttributesFromService(TransformDefinition tfmDef)
		{
			string importType = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            // RunSync blocks the request thread until SetImport returns.
            return AsyncHelpers.RunSync(async () => await _metaDataClient.SetImport(tfmDef.JobDefinition.JobId, tfmDef.HashCode, importType));
		}
		private IReadInitiator LoadReadInitiator(TransformDefinition tfmDef)
		{
            return (IReadInitiator)_tableAdapterFactory.Get(tfmDef);
		}
	}
}

using System;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Interchanges on demand with the workflow managers to perform process transactions as required.
	/// </summary>
	public class WorkflowTransactionInterchange
	{
		private object _documentInterchange;
		
		/// <summary>
		/// Post a transaction to the workflow management service
		/// </summary>
		/// <param name="tfmId">A transform id</param>
		/// <param name="captureType">The capture type</param>
		/// <param name="transaction">The workflow to be sent to the workflow manage service</param>
		/// <param name="message">The message that relates to the transaction</param>
		/// <param name="objectLoaderProvider">Object loader provider</param>
		public void PostToWorkflow(string tfmId , WorkflowCaptureType captureType , Transaction transaction , string message ,
			ObjectLoaderProvider objectLoaderProvider)
		{
			WorkflowProperties wfProperties = transaction.Definition.TransformDefinition.WorkflowOptions;

			// Only send a transaction id from the parent if master...
			if (wfProperties != null && wfProperties.Enabled && captureType == WorkflowCaptureType.PreTransform) {
				// The interchange is loaded by name on first use and reused by later posts from
				// this instance.
				if (_documentInterchange == null)
					_documentInterchange = objectLoaderProvider.LoadObject("Pelrobex.Workflow", "Pelrobex.Workflow.WorkflowDocumentInterchange");

				// Get outer xml for the data
				string outerXml = transaction.Data.OuterXml;

				// The record xml is wrapped in DATA and RECORDS elements carrying the record id;
				// the id is inserted without escaping.
				outerXml = "<DATA><RECORDS id=\"" + transaction.TransactionId + "\" >" + outerXml + "</RECORDS></DATA>";

				// Invoked by reflection, so a renamed or changed PostTransaction signature fails
				// only at run time.
				_documentInterchange.GetType().GetMethod("PostTransaction").Invoke(_documentInterchange,
					new object[]{wfProperties.WorkflowInstanceId , 
						outerXml ,
						0 , 
						message});
			}
		}

		/// <summary>
		/// Retrieves child transaction data
		/// </summary>
		/// <param name="transformId">The id of the transform</param>
		/// <param name="tranFactory">A transaction factory</param>
		public void RetrieveDataFromWorkflow(string transformId , TransactionFactory tranFactory)
		{
		}
	}
}

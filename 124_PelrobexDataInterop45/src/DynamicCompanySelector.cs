using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using System;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Interop45
{
	/// <summary>
	/// Handles the extraction of systemConnectorRef fields from a data set and supplies a list of systemConnectorIds,
	/// along with an iterator over the transactions of each.
	/// </summary>
	class DynamicCompanySelector
	{
		#region Devlopment properties
        private TransformDefinition _tfmDef;
        private TransactionFactory _trnFctry;
        #endregion

		/// <summary>
		/// The selector reads the factory's TransformDefinition once here, so the factory must
		/// already hold the definition the job will use.
		/// </summary>
		public DynamicCompanySelector(TransactionFactory transactionFactory)
		{
			_trnFctry = transactionFactory;
			_tfmDef = _trnFctry.TransformDefinition;

			// Determine if DynCompanyConnector processing is required from the transform definition....

			if (_tfmDef.Options.HasProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT))
			{
				SupportsDynamicCompany = _tfmDef.Options.GetProperty<bool>(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT);
			}

			else
			{
				// With no dynamic company option in the definition, the job runs against the
				// single system named in the options.
				SupportsDynamicCompany = false;
			}

		}

		#region Public member functions

		/// <summary>
		/// Indicates whether the transform definition enables dynamic company processing.
		/// </summary>
		public bool SupportsDynamicCompany { get; private set; }
		
		/// <summary>
		/// Gets the list of unique system ids identified within the data.
		/// </summary>
		/// <returns>List of system ids</returns>
		public List<string> DynamicCompanyIds
		{
			get
			{
				List<string> systemIds = new List<string>();

				if (SupportsDynamicCompany)
				{					
					
					// The "*" filter selects every top-level transaction so each one's company
					// field can be collected.
					TransactionSelector dynSelector = this.CreateTransactionSelector("*");

					while (dynSelector.Read())
					{
						string sysId = dynSelector.Item.GetValue<string>(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);

						// Ids keep the order of first appearance; a repeated id is added once, so
						// each system is processed once.
						if (!systemIds.Contains(sysId))
						{
							systemIds.Add(sysId);
						}
					}
				}

				// Empty when dynamic company is off or the data holds no top-level transactions.
				return systemIds;
			}
		}

		/// <summary>
		/// Returns an iterator over the top level transactions belonging to the system provided.
		/// </summary>
		/// <param name="systemConnectorId">The system used in the search</param>
		/// <returns>Returns a Transaction Iterator</returns>
		public TransactionIterator CreateIterator(string systemConnectorId)
		{
			// An id holding a single quote is put between double quotes, so the id stays a single
			// literal within the filter.
			string quote = systemConnectorId != null && systemConnectorId.Contains("'") ? "\"" : "'";
			TransactionSelector dynSelector = this.CreateTransactionSelector(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD + " = " + quote + systemConnectorId + quote);
			return dynSelector.Iterator;
		}

		#endregion

		#region Private member functions

		/// <summary>
		/// Creates a transaction selector to provide access to the XML data.
		/// </summary>
		/// <param name="search">The search filter to apply</param>
		/// <returns>Returns a TransactionSelector</returns>
		private TransactionSelector CreateTransactionSelector(string search)
		{
			// Searches and returned transactions are both scoped to the top record definition, so
			// only top-level transactions are selected.
			string parentRecordId = _tfmDef.TopRecordDefinition.RecordId;
			TransactionSelector dynSelector = _trnFctry.CreateTransactionSelector();
			dynSelector.ReturnTransaction = parentRecordId;
			dynSelector.AddSearch(parentRecordId, search);
			dynSelector.Open();

			// MoveFirst is called only when the result is not empty, so a filter that matches
			// nothing leaves the selector at EOF and Read returns no items.
			if (!dynSelector.EOF)
			{
				dynSelector.MoveFirst();
			}

			return dynSelector;
		}
		#endregion
	}
}

/*
 * Writes transactions into SageCRM. The constructor sets process-wide TLS protocols, opens a SOAP
 * logon and initialises the per-system settings. Process then builds a SOAPImport on that logon,
 * runs it over the transaction iterator and disposes it whether or not it fails. The logon stays
 * open across Process calls until Dispose logs it off.
 */
using System;
using System.Net;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.JobDefinition;

namespace Pelrobex.Connectors.SageCRM
{
	public class SageCRMConnector : ITransformProcess, IDisposable
	{
		SOAPLogon _logon;

		private TransformDefinition _transformDef;

		private eTransformErrorAction _errAction;
		private eERPUpdateOperation _updateOperation;

		public SageCRMConnector(TransformDefinition transformDef, SystemConnectorDTO system, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
		{
			// Assigns a static property, so the protocol choice applies to every connection in the
			// process, not only to this connector.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
			_transformDef = transformDef;
			_errAction = errAction;
			_updateOperation = updateOperation;
			OpenCompany(system);
			SystemSettings.Instance.Initialise(system.SystemId);
		}

		public void Process(TransactionIterator iterator, ITransformAuditController auditController)
		{
			ISageCRMImport crmImport = null;
			try
			{
				crmImport = CreateImportObject();
				crmImport.Initialise(_transformDef.TransformId, iterator, _updateOperation, _errAction, auditController);
				crmImport.CreateTransactions();
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (crmImport != null && crmImport is IDisposable)
				{
					((IDisposable) crmImport).Dispose();
					crmImport = null;
				}
			}
		}

		private ISageCRMImport CreateImportObject()
		{
			string connectionType = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

			return new SOAPImport(_logon);
		}

		private void OpenCompany(SystemConnectorDTO system)
		{
			_logon = SOAPLogonFactory.GetLogon(system);
		}

		#region IDisposable Members

		~SageCRMConnector()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the explicit Dispose path logs off; the finalizer passes false and leaves the logon
		/// untouched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_logon != null)
				{
					SOAPLogonFactory.Logoff(_logon);
				}
			}
		}
		#endregion
	}
}

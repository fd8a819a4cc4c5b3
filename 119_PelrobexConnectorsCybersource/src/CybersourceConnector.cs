namespace Pelrobex.Connectors.Cybersource
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Data.Transform;
	using Pelrobex.Resources;
	using Pelrobex.Utils;
	using Pelrobex.Utils.DTO;
	using global::Pelrobex.JobDefinition;

	/// <summary>
	/// This is the interface connector class for Cybersource transactions
	/// </summary>
	public class CybersourceConnector : Connectors.ITransformProcess, IDisposable
	{
		/// <summary>
		/// Key looked up in the decrypted connection string to pick the gateway server. If it is
		/// missing, GetConfigSetting throws a FormatException.
		/// </summary>
		private const string CONNECT_STR_SERVER = "server";
		private const string CLIENT_LIBRARY = ".NET WCF";

		private bool _testMode;
		private ICybersourceTransaction _import;
		private TransformDefinition _transformDef;
		private readonly SystemConnectorDTO _system;
		private eTransformErrorAction _errAction;
		private eERPUpdateOperation _updateOperation;

		/// <summary>
		/// Constructor for the Cybersource connector
		/// </summary>
		public CybersourceConnector(
			TransformDefinition transformDef,
			SystemConnectorDTO system,
			bool testMode,
			eTransformErrorAction errAction,
			eERPUpdateOperation updateOperation)
		{
			_transformDef = transformDef;
			_system = system;
			_testMode = testMode;
			_errAction = errAction;
			_updateOperation = updateOperation;
		}

		/// <summary>
		///  Proceed with the data processing
		/// </summary>
		/// <param name="iterator">Iterator containing the transactions</param>
		/// <param name="auditController">audit log controller</param>
		public void Process(TransactionIterator iterator, ITransformAuditController auditController)
		{
			// The import object is rebuilt on every Process call, so the transaction type and
			// server are read again from the definition and connection string each run.
			_import = CreateImportObject(_transformDef, _system, _testMode, auditController);
			_import.Initialise(_transformDef.TransformId, iterator, _updateOperation, _errAction, auditController);
			_import.CreateTransactions();
		}

		/// <summary>
		///  Create the relevant import object
		/// </summary>
		/// <param name="transformDef">Transaction definition object containing all the transaction information</param>
		/// <param name="system">System connection information</param>
		private ICybersourceTransaction CreateImportObject(
			TransformDefinition transformDef,
			SystemConnectorDTO system,
			bool testMode,
			ITransformAuditController auditController)
		{
			string importType = transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			int typeId = 0;
			// The transaction type option must parse as an integer that is a defined
			// CybersourceImportType value. Anything else throws a FormatException naming the raw
			// value and the transform.
			if (!int.TryParse(importType, out typeId) || !Enum.IsDefined(typeof(CybersourceImportType), typeId))
			{
				throw new FormatException(string.Format(CybersourceRsrc.INVALID_IMPORT_ID, importType, transformDef.TransformId));
			}

			CybersourceImportType tranType = (CybersourceImportType)typeId;
			CybersourceWrapper wrapper = CreateWrapper(transformDef, tranType, system, testMode, auditController);
			switch (tranType)
			{
				case CybersourceImportType.eCCAuthorisation:
					return new CCAuthorisation(wrapper);
				case CybersourceImportType.eAuthorisationCapture:
					return new AuthorisationCapture(wrapper);
				case CybersourceImportType.ePaymentSubscription:
					return new PaymentSubscription(wrapper);
				default:
					return null;
			}
		}

		/// <summary>
		///  Create the wrapper object
		/// </summary>
		/// <param name="transformDef">Transaction definition object containing all the transaction information</param>
		/// <param name="importType">Type of Cybersource import</param>
		/// <param name="system">System connection information</param>
		private CybersourceWrapper CreateWrapper(
			TransformDefinition transformDef,
			CybersourceImportType importType,
			SystemConnectorDTO system,
			bool testMode,
			ITransformAuditController auditController)
		{
			// The connection string arrives decrypted and is split into key/value tokens.
			Dictionary<string, string> tokens = ConnectionStringParser.ParseStringIntoTokens(system.ConnectionString);
			// Only the server setting comes from the connection string. The user, password and
			// system id come from the system record.
			CybersourceServer server = GetConfigSetting<CybersourceServer>(tokens, CONNECT_STR_SERVER);
			return new CybersourceWrapper(system.UserId, system.Password, system.SystemId, importType, server, transformDef.TransformId, auditController, testMode);
		}

		/// <summary>
		/// Gets the appropriate config setting from the dictionary of tokens
		/// </summary>
		/// <typeparam name="T">Type to cast the object to</typeparam>
		/// <param name="tokens">All the configuration tokens</param>
		/// <param name="setting">The setting to get</param>
		private T GetConfigSetting<T>(Dictionary<string, string> tokens, string setting)
		{
			if (!tokens.ContainsKey(setting))
			{
				throw new FormatException(string.Format(CybersourceRsrc.CONNECT_STR_MISSING_SETTING, setting));
			}

			string returnString = tokens[setting];
			// Any conversion failure is rethrown as InvalidCastException naming the setting, the
			// raw value and the target type. The original exception is not passed on.
			try
			{
				return Converter.ConvertTo<T>(returnString);
			}
			catch (Exception)
			{
				throw new InvalidCastException(string.Format(CybersourceRsrc.CONNECT_STR_INVALID_FORMAT, setting, returnString, typeof(T).Name));
			}
		}

		/// <summary>
		/// Clear up the unmanaged resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// _import stays null until Process runs, and the is check is false for null, so
			// disposing before Process does nothing.
			if (disposing && _import is IDisposable)
			{
				(_import as IDisposable).Dispose();
			}
		}

		/// <summary>
		/// Destructor of the Cybersource connector
		/// </summary>
		~CybersourceConnector()
		{
			// The finalizer passes false so that the import object, which may already be
			// finalised, is not touched.
			Dispose(false);
		}
	}
}

/*
 * Reads a numeric transaction type from the transform options and picks the matching transaction
 * handler for it. It then builds a SagePayWrapper from the system's credentials and its parsed
 * connection string, and hands the handler the iterator. Initialise must run before
 * CreateTransactions, because it gives the handler its data and wrapper. Bad option values and
 * missing required connection settings end the run with an exception before any transaction is
 * touched.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors.SagePay.Properties;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SagePay
{
	public class SagePayConnector : ITransformProcess
	{
		#region Private Members

		private readonly TransformDefinition _transformDef;
		private readonly SystemConnectorDTO _system;
		private bool _testMode;
		private readonly eTransformErrorAction _errAction;
		private readonly eERPUpdateOperation _updateOperation;

		#endregion

		#region Ctor

		public SagePayConnector(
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

		#endregion

		#region ITransformProcess Members

		///<summary>
		///Process the transform iterator.
		///</summary>
		///<param name="iterator"><see cref="TransactionIterator"/>.</param>
		///<param name="auditController"><see cref="ITransformAuditController"/>.</param>
		public void Process(TransactionIterator iterator, ITransformAuditController auditController)
		{
			SagePayImportType importType = GetImportType(_transformDef);
			ISagePayTransaction importObject = CreateImportObject(importType);
			// GetImportType has already rejected numbers outside the enum, so a null here means a
			// defined value with no handler, such as eCancel or eVoid.
			if (importObject == null)
			{
				throw new FormatException(string.Format(SagePayRsrc.INVALID_IMPORT_ID, (int)importType, _transformDef.TransformId));
			}
			SagePayWrapper wrapper = CreateWrapper(importType, _system, _transformDef.TransformId, auditController);

			// The wrapper is created only after the handler exists, so an unsupported type fails
			// before the connection string is parsed.
			importObject.Initialise(_transformDef.TransformId, iterator, _updateOperation , _errAction, wrapper);
			importObject.CreateTransactions();
		}

		#endregion

		#region Private Methods

		private ISagePayTransaction CreateImportObject(SagePayImportType importType)
		{
			switch (importType)
			{
				case SagePayImportType.ePurchase:
					{
						return new Purchase();
					}
				case SagePayImportType.eToken:
					{
						return new Token();
					}
				case SagePayImportType.eRelease:
					{
						return new Release();
					}
				case SagePayImportType.eAuthorise:
					{
						return new Authorisation();
					}
				case SagePayImportType.eAbort:
					{
						return new Abort();
					}
				case SagePayImportType.eRefund:
					{
						return new Refund();
					}
				case SagePayImportType.eRepeat:
					{
						return new Repeat();
					}
				case SagePayImportType.eTransactionDetail:
					{
						return new TransactionDetail();
					}
						
			}

			return null;
		}

		/// <summary>
		/// A non-numeric option such as "abc" fails TryParse, and a number with no enum member
		/// fails IsDefined; either case throws a FormatException that names the raw option text.
		/// </summary>
		private static SagePayImportType GetImportType(TransformDefinition transformDef)
		{
			string typeProperty = transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			int iType = 0;
			if (!int.TryParse(typeProperty, out iType) || !Enum.IsDefined(typeof(SagePayImportType), iType))
			{
				throw new FormatException(string.Format(SagePayRsrc.INVALID_IMPORT_ID, typeProperty, transformDef.TransformId));
			}

			return (SagePayImportType)iType;
		}

		private SagePayWrapper CreateWrapper(SagePayImportType importType, SystemConnectorDTO system, string transformId, ITransformAuditController auditController)
		{
			// The connection string (already decrypted) is split into named tokens. Of these,
			// only server is required.
			Dictionary<string, string> tokens = ConnectionStringParser.ParseStringIntoTokens(system.ConnectionString); 

			// Server is the only required setting, so a missing or unconvertible value propagates
			// here and no wrapper is built.
			SagePayServer serverType = GetConfigSetting<SagePayServer>(tokens, "server");

			bool trace = false;

			// The catch covers both a missing key and a value that will not convert, so either
			// case leaves trace false.
			try
			{
				trace = GetConfigSetting<bool>(tokens, "trace");
			}
			catch (Exception)
			{
				//it's OK not to provide this setting
			}
			//reporting API user
			var reportUser = string.Empty;
			// An empty reporting user is accepted here, but an XML request built from this wrapper
			// rejects it in the XmlMessage constructor.
			try
			{
				reportUser = GetConfigSetting<string>(tokens, "ReportingUser");
			}
			catch (Exception)
			{
				//it's OK not to provide this setting
			}
			//reporting API password
			var reportPass = string.Empty;
			try
			{
				reportPass = GetConfigSetting<string>(tokens, "ReportingPass");
			}
			catch (Exception)
			{
				//it's OK not to provide this setting
			}

			// The system's UserId and Password are passed as the wrapper's merchant ID and
			// transaction key.
			return new SagePayWrapper(system.UserId, system.Password, system.SystemId, importType, serverType, trace, transformId, auditController, reportUser, reportPass);
		}

		/// <summary>
		/// A missing key throws a FormatException that names the setting. If Converter.ConvertTo
		/// throws, the error is replaced by an InvalidCastException that names the setting, the raw
		/// value and the target type, and the original error is dropped.
		/// </summary>
		private T GetConfigSetting<T>(Dictionary<string, string> tokens, string setting)
		{
			if (!tokens.ContainsKey(setting))
			{
				throw new FormatException(string.Format(SagePayRsrc.CONNECT_STR_MISSING_SETTING, setting));
			}

			var tokenValue = tokens[setting];

			try
			{
				return Converter.ConvertTo<T>(tokenValue);
			}
			catch (Exception)
			{
				throw new InvalidCastException(string.Format(SagePayRsrc.CONNECT_STR_INVALID_FORMAT,
					setting, tokenValue, typeof(T).Name));
			}
		}

		#endregion
    }
}

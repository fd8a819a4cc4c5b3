namespace Pelrobex.Connectors.SageX3
{
	using System;
	using System.Collections.Generic;

	using Pelrobex.Data.Transform;
	using Pelrobex.Log.Model;
	using Pelrobex.Resources;

	/// <summary>
	/// Helpers shared by the connector and its messages.
	/// </summary>
	internal static class SageX3Utils
	{
		/// <summary>
		/// The publication a transaction is imported through: the one its transform's import type names.
		/// </summary>
		public static string GetWebserviceFromTransaction(Transaction transaction)
		{
			string importType = transaction.Definition.TransformDefinition.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
			return WebServiceDescriptor.Parse(importType).WebservicePublication;
		}

		/// <summary>
		/// Reports a failed record to the audit, with the exception's message after the given text.
		/// </summary>
		public static void LogError(ITransformAuditController auditController, Transaction transaction, string errorMsg, Exception ex)
		{
			string reason = string.IsNullOrEmpty(errorMsg) ? ex.Message : errorMsg + " " + ex.Message;
			auditController.OnError(transaction.Definition.TransformDefinition.TransformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = reason, ResultCode = ex.GetType().Name } }, transaction);
		}
	}
}

// SageX3Connector names this namespace in a using; nothing else declares it.
namespace Pelrobex.Utils.Services.Model
{
}

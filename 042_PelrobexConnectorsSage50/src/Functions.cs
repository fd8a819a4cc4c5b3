/*
 * Looks up Sage 50 field values for the connector. Initialise loads the assembly resolver and logs
 * on to the company given in the system settings, and keeps that logon for the life of the
 * instance. Each Sage50Lookup call then wraps the logged-on workspace in a short-lived
 * Sage50APIWrapper and reads the requested fields from the matching record. Initialise must run
 * before any lookup, and Dispose closes the logon at the end.
 */
using System;
using System.Data.Odbc;

using Pelrobex.Connectors.Function;
using Pelrobex.Connectors.Sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
	public class Functions : IConnectorFunctions, IDisposable
	{
		private Sage50Logon _logon;

		#region IConnectorFunctions

		public ConnectorFunctionInstancing ConnectorFunctionInstancing
		{
			get;
		} = ConnectorFunctionInstancing.Instanced;

		public void Initialise(SystemConnectorDTO system)
		{
			AssemblyResolver.Initialise();
			_logon = OpenCompany(system);
		}

		public object Sage50Lookup(string entityId, string lookupField, string lookupValue, object returnFields, bool mustReturnValue)
		{
			// An array with two or more elements makes the result a string array; a one-element
			// array or a scalar yields a single string.
			bool retHasMoreThanOneValue = returnFields is Array ? ((Array)returnFields).Length > 1 : false;

			using (Sage50APIWrapper sageObj = new Sage50APIWrapper(this._logon.Application, string.Empty, (ITransformAuditController)null))
			{
				// A scalar return field is wrapped as a one-element array, so field names and
				// result slots always have the same length.
				string[] returnFieldsStringArray = returnFields is Array ? ArrayUtils.ConvertToString(returnFields as object[]) : new[] { returnFields.ToString() };
				string[] valueSet = returnFields is Array ? new string[(returnFields as Array).Length] : new string[1];
				
				bool hasSageValue = sageObj.GetFieldsFromObject(entityId, lookupField, lookupValue, returnFieldsStringArray, ref valueSet);

				// With no match the wrapper has already set every slot to an empty string, so a
				// caller that doesn't require a value gets empty output instead of an error.
				if (!hasSageValue)
				{
					if (mustReturnValue)
						throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_NO_MATCHING_RESULT, entityId, lookupField, lookupValue));
				}

				// For example, returnFields {"NAME","BALANCE"} returns both strings as an array,
				// while {"NAME"} or "NAME" returns just valueSet[0].
				return retHasMoreThanOneValue ? (object)valueSet : valueSet[0];
			}
		}
		#endregion
		#region public functions		
		private Sage50Logon OpenCompany(SystemConnectorDTO system)
		{
			Sage50Logon sageLogon = new Sage50Logon();
			sageLogon.Logon(system);

			return sageLogon;
		}
		#endregion

		#region IDispose Support
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._logon.Close();
			}
		}

		~Functions()
		{
			Dispose(false);
		}

		#endregion
	}
}

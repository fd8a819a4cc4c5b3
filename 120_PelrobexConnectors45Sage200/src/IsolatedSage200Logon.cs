/*
 * Opens a Sage 200 session for one named company and answers lookups against it. The class derives
 * from MarshalByRefObject, so a caller in another application domain works with it through a
 * proxy. Logon must run first, because it creates the Application that AnalysisCodeValues reads,
 * and LogOff later disconnects and disposes that Application. The static constructor runs
 * AssemblyFinder2015.FindCore200 once, before the type is first used.
 */
using System;
using System.Collections.Generic;

using Sage.Common.Collections.Generic;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.MMS.SAA.Client;
using Sage.Accounting.Exceptions;

using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    internal class IsolatedSage200Logon : MarshalByRefObject
    {
        /// <summary>
        /// Set only after the SAA logon returns, so LogOff calls Disconnect only for a session that
        /// actually logged on; it stays set even when no company name matches.
        /// </summary>
        private bool _isConnected;
        private Application _application;

        static IsolatedSage200Logon()
        {
            AssemblyFinder2015.FindCore200();
        }

        public void Logon(string companyId)
        {
            try
            {
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - " + companyId);

                this._application = new Application();

                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Application Opened");

                LogonFlags logonFlags = new LogonFlags();
                logonFlags.UnattendedMode = true;
                SAAClientAPI.Logon(logonFlags);
                this._isConnected = true;
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Logon");

                // Companies are matched by exact, case-sensitive Name. The first match becomes the
                // active company and ends the method, and running out of companies raises
                // INVALID_COMPANY.
                foreach (Company item in this._application.Companies)
                {
                    TraceWriter.WriteTrace("Company found - " + item.Name);

                    if (item.Name == companyId)
                    {
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Setting Company");
                        this._application.ActiveCompany = item;
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Company Set");
                        return;
                    }
                }

                throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
            }
            catch (System.TypeInitializationException ex)
            {
                TraceWriter.WriteTrace("TypeInitializationException - ex - " + ex.Message);
                TraceWriter.WriteTrace("TypeInitializationException - Inner - " + (ex.InnerException != null ? ex.InnerException.ToString() : string.Empty));
                throw;
            }
            catch (SageAccountingException ex)
            {
                TraceWriter.WriteTrace("SageAccountingException - ex - " + ex.ToString());
                // Only the message survives the conversion to Sage200ImportException.
                throw new Sage200ImportException(ex.Message);
            }
        }

        public string[] AnalysisCodeValues(string objectType)
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - AnalysisCodeValues - " + objectType);
            List<string> codeValues = new List<string>();
            // Reads mappings through the application set up by Logon, so Logon must have succeeded
            // first. The friendly names come back as a plain string array.
            foreach (var item in AnalysisCodeHelper.GetAnalysisCodeMappings(this._application, objectType).Values)
            {
                codeValues.Add(item.FriendlyPropertyName);
            }
            return codeValues.ToArray();
        }

        public string[] BatchAttributes()
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - BatchAttributes");
            return BatchAttributeAssistant.AttributesInUse().ToArray();
        }

        public void LogOff()
        {
            // Calling this again after a full log-off does nothing, because the application
            // reference has been cleared.
            if (this._application != null)
            {
                if (this._isConnected)
                {
                    this._application.Disconnect();
                    TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disconnected");
                }

                this._application.Dispose();
                TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disposed");
                this._application = null;
            }
        }
    }
}

/*
 * Wraps one Sage 200 accounting session in a MarshalByRefObject, so the session can be called
 * across an application domain boundary. Logon opens the application, logs on unattended and
 * selects the company whose name matches. AnalysisCodeValues then reads from that application, and
 * LogOff disconnects and disposes it. The two fields carry this state between calls, so Logon
 * comes first and LogOff last.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Common.Collections.Generic;
using Sage.MMS.SAA.Client;

namespace Pelrobex.Connectors.Sage200
{
    internal class IsolatedSage200Logon : MarshalByRefObject
    {
        /// <summary>
        /// Runs once, before any member of this type is first used.
        /// </summary>
        static IsolatedSage200Logon()
        {
            AssemblyFinder2015.FindCore200();
        }

        public void Logon(String companyId)
        {
            try
            {
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - " + companyId);
                AssemblyFinder2015.FindCore200();
                _application = new Sage.Accounting.Application();
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Application Opened");
                SAAClientAPI.Logon(new LogonFlags { UnattendedMode = true });
                // Set only after the unattended logon returns, so LogOff calls Disconnect only for
                // a session that actually logged on.
                _isConnected = true;
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Logon");
                // The first company whose name equals companyId exactly, case included, becomes
                // active. If none matches, the exception below is thrown while the application
                // stays open, so LogOff is still needed to release it.
                foreach (Company databaseCompany in _application.Companies)
                {
                    TraceWriter.WriteTrace("Company found - " + databaseCompany.Name);
                    if (databaseCompany.Name == companyId)
                    {
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Setting Company");
                        _application.ActiveCompany = databaseCompany;
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Company Set");
                        return;
                    }
                }

                throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
            }
            catch (TypeInitializationException ex)
            {
                TraceWriter.WriteTrace("TypeInitializationException - ex - " + ex.Message);
                TraceWriter.WriteTrace("TypeInitializationException - Inner - " + (ex.InnerException != null ? ex.InnerException.ToString() : string.Empty));
                // Rethrown as is, keeping its type and stack, unlike Sage accounting errors, which
                // are wrapped and keep only their message.
                throw;
            }
            catch (SageAccountingException ex)
            {
                TraceWriter.WriteTrace("SageAccountingException - ex - " + ex.ToString());
                throw new Sage200ImportException(ex.Message); // convention is to wrap framework specific exceptions
            }
        }

        public String[] AnalysisCodeValues(String objectType)
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - AnalysisCodeValues - " + objectType);
            List<String> analysisCodes = new List<String>();
            // Needs the application opened by Logon. Returns one friendly property name per
            // mapping, in the order the mapping values are enumerated.
            foreach (AnalysisCodeMapping mapping in AnalysisCodeHelper.GetAnalysisCodeMappings(_application, objectType).Values)
            {
                analysisCodes.Add(mapping.FriendlyPropertyName);
            }

            return analysisCodes.ToArray();
        }

        public String[] BatchAttributes()
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - BatchAttributes");
            return BatchAttributeAssistant.AttributesInUse().ToArray();
        }

        public void LogOff()
        {
            if (_application != null)
            {
                if (_isConnected)
                {
                    _application.Disconnect();
                    TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disconnected");
                }
                _application.Dispose();
                TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disposed");
                // Clearing the reference makes a second LogOff call do nothing.
                _application = null;
            }
        }

        Boolean _isConnected = false;
        Sage.Accounting.Application _application;
    }
}

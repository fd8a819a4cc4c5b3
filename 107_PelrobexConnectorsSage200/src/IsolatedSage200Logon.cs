/*
 * Runs a Sage 200 session inside a separate app domain, with callers reaching it by reference
 * across the boundary because the class derives from MarshalByRefObject. Logon opens the
 * application, performs an unattended logon and selects the company whose name matches the given
 * id. AnalysisCodeValues then reads from that same application, and LogOff disconnects and
 * disposes it. The _application and _isConnected fields carry state between these calls, so Logon
 * must run first and LogOff last.
 */
namespace Pelrobex.Connectors.Sage200
{
    using System;

    /// <summary>
    /// Executes code within the isolated app domain that is used for the final import application
    /// </summary>
    internal class IsolatedSage200Logon : MarshalByRefObject
    {
        #region Member Variables

        bool _isConnected;

        Sage.Accounting.Application _application;

        #endregion Member Variables

        /// <summary>
        /// Runs once per app domain before the first instance is created, so
        /// AssemblyFinder.FindCore200 always precedes any Sage call made by this class.
        /// </summary>
        static IsolatedSage200Logon()
        {
            AssemblyFinder.FindCore200();
        }

        #region Public Methods

        public void Logon(string companyId)
        {
            try
            {
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - " + companyId);
                _application = new Sage.Accounting.Application();
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Application Opened");
                Sage.MMS.SAA.Client.LogonFlags logonFlags = new Sage.MMS.SAA.Client.LogonFlags() { UnattendedMode = true };
                Sage.MMS.SAA.Client.SAAClientAPI.Logon(logonFlags);            
                // Set as soon as the logon succeeds and before the company search, so LogOff still
                // disconnects when no company matches.
                _isConnected = true;
                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Logon");

                // Matches on Name with exact, case-sensitive string equality. The first match
                // becomes the active company and ends the method.
                foreach (Sage.Accounting.Company company in _application.Companies)
                {
                    TraceWriter.WriteTrace("Company found - " + company.Name);
                    if (company.Name == companyId)
                    {
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Setting Company");
                        _application.ActiveCompany = company;
                        TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Company Set");
                        return;
                    }
                }
                // Reached when no company name matches, including when the list is empty.
                throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
            }
            catch (TypeInitializationException ex)
            {
                TraceWriter.WriteTrace("TypeInitializationException - ex - " + ex.Message);
                TraceWriter.WriteTrace("TypeInitializationException - Inner - " + (ex.InnerException != null ? ex.InnerException.ToString() : String.Empty));
                // Rethrows the original exception with its stack trace after logging the inner
                // cause.
                throw;
            }
            catch (Sage.Accounting.Exceptions.SageAccountingException ex)
            {
                TraceWriter.WriteTrace("SageAccountingException - ex - " + ex.ToString());
                // Only the message of the Sage exception is carried into the new exception.
                throw new Sage200ImportException(ex.Message);
            }
        }


        public string[] AnalysisCodeValues(string objectType)
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - AnalysisCodeValues - " + objectType);
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();


            // Depends on _application, so it needs a prior successful Logon. Names are returned in
            // the order of the mapping dictionary's Values.
            foreach (Sage.Accounting.Common.AnalysisCodeMapping acm in AnalysisCodeHelper.GetAnalysisCodeMappings(_application, objectType).Values)
            {
                values.Add(acm.FriendlyPropertyName);
            }

            return values.ToArray();
        }

        public string[] BatchAttributes()
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - BatchAttributes");
            return BatchAttributeAssistant.AttributesInUse().ToArray();
        }


        /// <summary>
        /// Logoff from Sage and clean up the app domain.
        /// After this function is called the app domain can no longer be used
        /// </summary>
        public void LogOff()
        {
            if (_application != null)
            {
                // Disconnect is skipped if logon never succeeded, but Dispose still runs.
                if (_isConnected)
                {
                    _application.Disconnect();
                    TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disconnected");
                }

                _application.Dispose();
                TraceWriter.WriteTrace("IsolatedSage200Logon - LogOff - Disposed");

                // Clearing the field makes a second LogOff call do nothing.
                _application = null;
            }
        }
        #endregion Public Methods
    }
}

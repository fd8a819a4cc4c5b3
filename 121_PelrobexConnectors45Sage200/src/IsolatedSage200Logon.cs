/*
 * Opens a Sage 200 session and runs lookups against it from an object that derives from
 * MarshalByRefObject, so callers in another application domain reach it through a proxy. The
 * static constructor registers the Sage 200 assembly resolver before any instance member runs.
 * Logon must be called first: it creates the Application, signs in unattended, loads metadata and
 * selects the company, and the lookup methods then read from that session. LogOff ends the
 * session, and disconnects only when sign-in got far enough to set the connected flag.
 */
using System;
using Sage.Accounting;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.MMS.SAA.Client;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
    class IsolatedSage200Logon : MarshalByRefObject
    {
        /// <summary>
        /// Set only after SAAClientAPI.Logon returns, so LogOff skips Disconnect when sign-in
        /// failed before that point.
        /// </summary>
        bool _isConnected = false;
        Application _application;
        /// <summary>
        /// Filled by the first ProjectAnalysisCodes call and reused for the life of this instance.
        /// </summary>
        string[] _projectAnalysisFields;

        static IsolatedSage200Logon()
        {
            Sage200AssemblyResolver.AddResolver();
        }

        public Application Application => _application;

        public void Logon(string companyId)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;

            try
            {
                TraceWriter.WriteTrace($"IsolatedSage200Logon - Logon - {companyId}");

                _application = new Application();

                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Application Opened");

                var logonFlags = new LogonFlags()
                {
                    UnattendedMode = true
                };

                SAAClientAPI.Logon(logonFlags, SessionSourceEnum.LoggedInUser);
                _isConnected = true;

                TraceWriter.WriteTrace("IsolatedSage200Logon - Logon - Logon");

                AddOnManagerSingleton.Instance.SynchroniseClientFiles();

                    TraceWriter.WriteTrace("Sage200Logon - Logon - SynchroniseClientFiles");

                // Calls the non-public static InitialiseObjectStoreMetaData on the Application
                // type through reflection, with no instance and no arguments. It runs after client
                // files are synchronised and before companies are enumerated.
                _application.GetType().GetMethod("InitialiseObjectStoreMetaData", flags).Invoke(null, null);

                TraceWriter.WriteTrace("Sage200Logon - Logon - InitialiseObjectStoreMetaData");

                // Company names are compared with ordinal, case-sensitive equality, so companyId
                // must match a name exactly. The first match becomes the active company and ends
                // the method.
                foreach (Company company in _application.Companies)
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

                // Reached only when no company name matches companyId.
                throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
            }
            catch(TypeInitializationException ex)
            {
                TraceWriter.WriteTrace($"TypeInitializationException - ex - {ex.Message}");

                TraceWriter.WriteTrace($"TypeInitializationException - Inner - {(ex.InnerException != null ? ex.InnerException.ToString() : string.Empty)}");

                // The real cause of a TypeInitializationException is its InnerException, so that
                // is traced before the original exception is rethrown unchanged.
                throw;
            }
            catch (Sage.Accounting.Exceptions.SageAccountingException ex)
            {
                TraceWriter.WriteTrace($"SageAccountingException - ex - {ex}");

                // Sage errors are turned into Sage200ImportException carrying only the message, so
                // the original type and stack are not passed on.
                throw new Sage200ImportException(ex.Message);
            }
        }

        public string[] AnalysisCodeValues(string objectType)
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - AnalysisCodeValues - " + objectType);

            // Returns the FriendlyPropertyName of each mapping value for objectType, read through
            // the active Application session.
            return AnalysisCodeHelper.GetAnalysisCodeMappings(_application, objectType).Values.Select(m => m.FriendlyPropertyName).ToArray();
        }
        public string[] BatchAttributes()
        {
            TraceWriter.WriteTrace($"IsolatedSage200Logon - BatchAttributes");

            return BatchAttributeAssistant.AttributesInUse().ToArray();
        }

        public string [] ProjectAnalysisCodes()
        {
            TraceWriter.WriteTrace("IsolatedSage200Logon - ProjectAnalysisCodes");

            if (_projectAnalysisFields == null)
            {
                _projectAnalysisFields = ProjectAnalysisCodeHelper.AnalysisFieldsInUse().ToArray();
            }

            return _projectAnalysisFields;
        }
        public string[] ExtenderFields(string objectType)
        {
            TraceWriter.WriteTrace($"IsolatedSage200Logon - ExtenderFields");

            return ExtenderFieldHelper.GetExtenderFields(objectType).ToArray();
        }
        /// <summary>
        /// A second call finds _application null and does nothing. Dispose runs whether or not the
        /// session connected.
        /// </summary>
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

                _application = null;
            }
        }
    }
}

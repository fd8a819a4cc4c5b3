using System;
using System.Reflection;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils.DTO;
using Sage.Accounting;
using Sage.MMS.SAA.Client;


namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Holds a single Sage 200 Application connection. Logon and Disconnect lock on an object that
    /// is static, so they are serialized across all instances.
    /// </summary>
    internal class Sage200Logon : IDisposable
    {
        #region Constructor

        public Sage200Logon(TransformAuditThunker auditController, string transformId)
        {
            _auditController = auditController;
            _transformId = transformId;
        }
        #endregion

        #region Properties

        public Application Application { get { return _application; } }

        #endregion

        #region Methods

        public void Logon(SystemConnectorDTO system)
        {
            lock (_syncLock)
            {
                // Registered before the Application is created so the Sage assemblies it needs can
                // be resolved.
                Sage200AssemblyResolver.AddResolver();

                //
                // Sage will ask for login credentials. Save login credentials in Windows Secure Storage (Windows Vault) with management tool.
                //

                _application = new Application();
                // Must follow the Application's creation: Connect calls GetType on _application to
                // find the metadata initialiser.
                Connect(system);

                //
                // set the company we're going to wok with. User guaranteed to have rights, including rights to the company.
                //
                _application.ActiveCompany = GetCompany(system.Company);
            }
        }


        /// <summary>
        /// Close the connection to the Sage 200 system.
        /// </summary>
        public void Close()
        {
            Disconnect();
        }


        /// <summary>
        /// Create a connection and check that user can open a company.
        /// </summary>
        /// <param name="system"></param>
        public void CheckCompany(SystemConnectorDTO system)
        {
            // Only a connection opened here is closed in the finally block; a connection already
            // opened by Logon stays open.
            bool connectionCreated = false;
            try
            {
                //
                // Logon to Sage 200 system
                //
                if (!_isConnected)
                {
                    if (_application == null)
                    {
                        Sage200AssemblyResolver.AddResolver();
                        _application = new Application();
                    }
                    Connect(system);
                    connectionCreated = true;
                }

                CheckCompanyInternal(system.Company);
            }
            finally
            {
                //
                // Close the connection, we don't want it to just hang around.
                //
                if (connectionCreated)
                {
                    Disconnect();
                }
            }
        }


        /// <summary>
        /// Iterate through companies checking whether requested company exists and user has rights to it.
        /// </summary>
        /// <param name="companyId"></param>
        private void CheckCompanyInternal(string companyId)
        {
            _auditController?.WriteTrace( _transformId, $"Sage200Logon - {companyId}");
            _auditController?.WriteTrace(_transformId, $"Sage200Logon - Company Count - {_application.Companies.Count}");

            //
            // Find the company, the user can only see companies they have rights to.
            //
            foreach (Company company in _application.Companies)
            {
               _auditController?.WriteTrace(_transformId, $"Company found - { company.Name }");
                // Matches on the company name with an exact, case-sensitive comparison.
                if (company.Name == companyId)
                {
                    return;
                }
            }

            // Reached when no visible company has that name, including when the user can see no
            // companies at all.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
        }


        private void Connect(SystemConnectorDTO system)
        {
            try
            {
                // Once connected, repeat calls do nothing. _isConnected is set only after every
                // step succeeds, so a failure partway means the next call runs all steps again.
                if (!_isConnected)
                {
                    //
                    // Check add-ins being used by user are synchronised with this workstation
                    //
                    LogonFlags logonFlags = new LogonFlags { UnattendedMode = true };
                    SAAClientAPI.Logon(logonFlags, SessionSourceEnum.SAAController);
                    _auditController?.WriteTrace(_transformId, "Sage200Logon - Logon - Logon");

                    //
                    // If add-ins being used not synchronised with server, they will be and workstation reset to pick up new add-in settings.
                    // This should happen the first time the connector logs onto a system.
                    //
                    AddOnManagerSingleton.Instance.SynchroniseClientFiles();
                    _auditController?.WriteTrace(_transformId, "Sage200Logon - Logon - SynchroniseClientFiles");

                    //
                    // Build the metadata
                    //
                    MethodInfo initMeta = _application.GetType().GetMethod("InitialiseObjectStoreMetaData", BindingFlags.NonPublic | BindingFlags.Static);
                    // The method is static, so it is invoked with a null target and no arguments.
                    initMeta.Invoke(null, null);
                    _auditController?.WriteTrace(_transformId, "Sage200Logon - Logon - InitialiseObjectStoreMetaData");

                    _isConnected = true;
                }
            }
            catch (TypeInitializationException ex)
            {
                _auditController?.WriteTrace(_transformId, $"Sage200Logon - TypeInitializationException - ex - {ex.Message}");
                _auditController?.WriteTrace(_transformId, $"Sage200Logon - TypeInitializationException - Inner - {ex.InnerException?.ToString() ?? string.Empty}");
                // The two traces record the type-initialisation failure and its inner exception,
                // which holds the underlying cause; the original exception is then rethrown with
                // its stack trace intact.
                throw;
            }
        }


        private void Disconnect()
        {
            lock (_syncLock)
            {
                // Repeated calls do nothing once the connection has been released.
                if (_isConnected && (_application != null))
                {
                    _application.Disconnect();
                    _application.Dispose();
                    _application = null;
                    _isConnected = false;
                }
            }
        }

        private Company GetCompany(string companyId)
        {
            // Throws Sage200ImportException when no company of that name is visible, so the search
            // below runs only after a match was seen.
            CheckCompanyInternal(companyId);
            foreach (Company company in _application.Companies)
            {
                if (company.Name == companyId)
                {
                    return company;
                }
            }

            return null;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Passes false, so Close is never called from the finalizer; the Sage connection is
        /// released only through Dispose.
        /// </summary>
        ~Sage200Logon()
        {
            Dispose(false);
        }

        /// <summary>
        /// Free connection to Sage 200 system.
        /// </summary>
        public void Dispose()
        {
            // Close runs here and again in Dispose(true); the second call finds _isConnected false
            // and does nothing.
            Close();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
        #endregion

        #region Instance variables

        static readonly object _syncLock = new object();
        private readonly TransformAuditThunker _auditController;
        private readonly string _transformId;
        private Application _application;
        private bool _isConnected;

        #endregion
    }
}

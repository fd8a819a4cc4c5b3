/*
 * Opens and closes a Sage 50 connection for one company. Logon creates the SDO engine, adds a
 * workspace named after the company, turns its UI off and connects with the decrypted data path,
 * the user, the password and the machine name as workstation id. Application then exposes that
 * workspace. Close disconnects and releases the workspace before the engine, and Dispose runs
 * Close.
 */
using System;
using Sage50API = interop.sage50;
using System.Runtime.InteropServices;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
    internal class Sage50Logon : IDisposable
    {
        #region Data Members

        private string _dataPath;
        private Sage50API.SDOEngine _engine;
        private bool _isConnected;
        private Sage50API.WorkSpace _workspace;

        #endregion Data Members

        #region Public Properties

        public Sage50API.WorkSpace Application
        {
            get { return _workspace; }
        }

        #endregion Public Properties

        #region Public Methods

        public void Logon(SystemConnectorDTO system)
        {
            try
            {
                _engine = new Sage50API.SDOEngineClass();

                // The workspace is keyed by system.Company, and its UI is switched off before
                // connecting.
                _workspace = (Sage50API.WorkSpace)_engine.Workspaces.Add(system.Company);
                _workspace.UI = false;
                // The stored connection string is decrypted to get the data path that is passed to
                // Connect.
                _dataPath = Encryption.DecryptString(system.ConnectionString, string.Empty);

                _workspace.Connect(
                    _dataPath,
                    system.UserId,
                    system.Password,
                    GenerateUniqueWorkstationId());
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Close()
        {
            // Each step checks for null and clears its field, so a second call, or a call after a
            // failed Logon, does nothing for objects already released or never created.
            if (_workspace != null)
            {
                _workspace.Disconnect();
                // FinalReleaseComObject drops every runtime reference to the COM object at once;
                // the workspace, which was created from the engine, is released before the engine.
                Marshal.FinalReleaseComObject(_workspace);
                _workspace = null;
            }

            if (_engine != null)
            {
                Marshal.FinalReleaseComObject(_engine);
                _engine = null;
            }
        }

        public void CheckCompany(SystemConnectorDTO system)
        {
            // When not connected, logs on and closes the connection again afterwards. A Logon
            // failure leaves WasNotConnected false and propagates to the caller, so returning
            // normally means the company could be opened.
            bool WasNotConnected = false;
            try
            {
                if (!_isConnected)
                {
                    Logon(system);
                    WasNotConnected = true;
                }

            }
            finally
            {
                if (WasNotConnected) Close();
            }
        }

        #endregion Public Methods

        #region Private Methods

        private Sage50API.Company GetCompany(string companyId)
        {
            Sage50API.Companies companies = new Sage50API.CompaniesClass();
            Sage50API.Company company = companies.MoveFirst() as Sage50API.Company;

            int index = 1;
            int max = companies.Count;

            while (company != null && index <= max)
            {
                if (company.Name == companyId)
                {
                    return company;
                }
                else
                {
                    company = companies.MoveNext() as Sage50API.Company;
                }
            }

            return null;
        }

        private string GenerateUniqueWorkstationId()
        {
            // The machine name serves as the workstation id, so every session started from the
            // same machine passes the same id.
            return System.Environment.MachineName;
        }

        #endregion Private Methods

        #region IDisposable Members

        ~Sage50Logon()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose closes the connection; the finalizer path leaves the COM
            // objects alone.
            if (disposing) Close();
        }

        #endregion IDisposable Members
    }
}

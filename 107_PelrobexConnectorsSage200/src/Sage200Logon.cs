/*
 * Manages one Sage 200 session. Logon creates an Application, performs an unattended client logon,
 * synchronises client files, runs the object store metadata initialiser and then selects the named
 * company as active. Logon and Disconnect run under a static lock shared by all instances, and
 * _isConnected keeps Connect from repeating the client logon. CheckCompany can verify a company
 * name on its own, opening and closing a session only when none is already open. Disconnect
 * disposes the Application, and Dispose ends through Close.
 */
using System;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Financials;
using Sage.Common.DataAccess;
using Sage.MMS.SAA.Client;
using System.Reflection;
using Sage.Common.Collections.Generic;
using Sage.Common.Instructions;
using Sage.Common.Meta;
using Sage.ObjectStore;
using Pelrobex.Log;
using Pelrobex.Utilities;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Sage.ObjectStore.Builder;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// disposable object for buffering the Sage200 logon process.
    /// </summary>

    internal class Sage200Logon : IDisposable
    {
        #region STATIC FIELDS
        /// <summary>
        /// Static, so logons and disconnects are serialised across every instance in the process.
        /// </summary>
        static object _syncLock = new object();
        #endregion
        #region FIELDS
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set only after Connect completes and cleared by Disconnect; while true, Connect does
        /// nothing.
        /// </summary>
        private bool _isConnected = false;
        #endregion


        #region CONSTRUCTORS

        public Sage200Logon()
        {
        }

        #endregion

        public Sage.Accounting.Application Application
        {
            get {return this._application;}
        }

        public void Logon(Utils.DTO.SystemConnectorDTO system)
        {
            try
            {
                lock (_syncLock)
                {
                    // A fresh Application is created on every Logon, replacing any earlier
                    // reference before Connect runs.
                    this._application = new Sage.Accounting.Application();
                    // Actual Logon
                    Connect(system);
                    this._application.ActiveCompany = GetCompany(system.Company);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Close()
        {
            // Release Connection
            Disconnect();
        }

        public void CheckCompany(Pelrobex.Utils.DTO.SystemConnectorDTO system)
        {
            bool logoffRequired = false;

            try
            {
                if (!_isConnected)
                {
                    this.Connect(system);
                    // Only a session opened by this call is closed in the finally; an already-open
                    // session is left connected.
                    logoffRequired = true;
                }
                this.CheckCompanyInternal(system.Company);

            }
            finally
            {
                if (logoffRequired)
                {
                    this.Disconnect();
                }

            }
        }

        private void CheckCompanyInternal(string companyId)
        {
            TraceWriter.WriteTrace("Sage200Logon - " + companyId);

            TraceWriter.WriteTrace("Sage200Logon - Company Count - " + this._application.Companies.Count.ToString());

            foreach (Sage.Accounting.Company co in _application.Companies)
            {
                TraceWriter.WriteTrace("Company found - " + co.Name);
                // Case-sensitive exact match on the company Name. If no company matches,
                // Sage200ImportException is thrown.
                if (co.Name == companyId)
                    return;
            }
            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_COMPANY, companyId));
        }


        private void Connect(Utils.DTO.SystemConnectorDTO system)
        {
            try
            {
                if (!this._isConnected)
                {
                    TraceWriter.WriteTrace("Sage200Logon - Logon - " + system.Company);

                    Sage.MMS.SAA.Client.SAAClientAPI.Logon(new Sage.MMS.SAA.Client.LogonFlags { UnattendedMode = true }, 
                        Sage.MMS.SAA.Client.SessionSourceEnum.Shell);

                    TraceWriter.WriteTrace("Sage200Logon - Logon - Logon");

                    Sage.MMS.SAA.Client.AddOnManagerSingleton.Instance.SynchroniseClientFiles();

                    TraceWriter.WriteTrace("Sage200Logon - Logon - SynchroniseClientFiles");

                    if (this._application == null)
                    {
                        this._application = new Sage.Accounting.Application();
                    }

                    // prepare the object store metadata
                    this._application.GetType().GetMethod("InitialiseObjectStoreMetaData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);


                    TraceWriter.WriteTrace("Sage200Logon - Logon - InitialiseObjectStoreMetaData");
                    this._isConnected = true;
                }
            }
            catch (TypeInitializationException TypeInitializationException)
            {
                // Both the message and any inner exception are traced before rethrowing, since the
                // type initialiser's real cause is usually the inner one.
                TraceWriter.WriteTrace("Sage200Logon - TypeInitializationException - ex - " + TypeInitializationException.Message);
                TraceWriter.WriteTrace("Sage200Logon - TypeInitializationException - Inner - " + (TypeInitializationException.InnerException != null ? TypeInitializationException.InnerException.ToString() : string.Empty));
                throw;
            }
        }

        private void Disconnect()
        {
            lock (_syncLock)
            {
                if (this._isConnected)
                {
                    if (this._application != null)
                    {
                        // Disconnect runs before Dispose; _isConnected is cleared only when an
                        // Application was present to release.
                        this._application.Disconnect();
                        this._application.Dispose();
                        this._application = null;
                        this._isConnected = false;
                    }
                }
            }
        }

        private Sage.Accounting.Company GetCompany(string companyId)
        {
            // Throws when the name is absent, so the loop below normally finds the company and
            // returns the first match.
            CheckCompanyInternal(companyId);

            foreach (Sage.Accounting.Company co in this._application.Companies)
            {
                if (co.Name == companyId)
                {
                    return co;
                }
            }
            return null;
        }
          

        #region IDisposable

        // DO NOT FORGET TO DISPOSE NON-MANAGED RESOURCES!!!
        // FOR FURTHER INFORMATION:
        // http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx

        ~Sage200Logon()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            // Close runs here and again through Dispose(true); the second call does nothing
            // because Disconnect has already cleared _isConnected.
            this.Close();
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // DISPOSE
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }

        #endregion

    }
}

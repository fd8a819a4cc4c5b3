/*
 * Reads the installed IIS version from the registry and inspects or changes IIS application pools
 * and site bindings through Microsoft.Web.Administration. Instance members first find the pool
 * behind one application: they search every site for an application whose path is "/" plus the
 * name given to the constructor. They then read or change that pool through a new ServerManager.
 * Static members take a pool or application name directly. Start, stop and recycle all go through
 * ChangeStateAppPool. Changes only persist through CommitChanges before the manager is disposed,
 * and many members call GC.Collect in a finally block.
 */
using Microsoft.Web.Administration;
using Microsoft.Win32;
using Pelrobex.Resources;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils
{
    public class IISHelper
    {
        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE that GetIISVersion reads MajorVersion and
        /// MinorVersion from.
        /// </summary>
        private const string IIS_REGKEY = @"Software\Microsoft\InetStp";
        private const string IIS_MINOR_KEY = @"MinorVersion";
        private const string IIS_MAJOR_KEY = @"MajorVersion";
        private const string IIS_IMAN_APPLICATION_PATH = @"/IMan";
        private const string IIS_APP_POOL_ASDI_PATH = @"IIS://localhost/W3SVC/AppPools/";
        private const string IIS_W3SVC_ASDI_PATH = @"IIS://localhost/W3SVC";
        private const string IIS_WEBAPP_APPPOOL_PROP = @"AppPoolId";
        private const string IIS_ASDI_APPPOOL_STATE_PROP = @"AppPoolState";
        private const string IIS6_DEFAULT_APP_POOL_USER = @"NetworkService";
        private const string IIS7_DEFAULT_APP_POOL_USER = @"ApplicationPoolIdentity";
        private const string IIS6_IIS_USR_GRP = @"IIS_WPG";
#pragma warning disable 414
        private const string IIS7_IIS_USR_GRP = @"IIS_IUSRS";
#pragma warning restore
        /// <summary>
        /// Protocol that BindCertificateToSite matches bindings against (case-insensitively) and
        /// sets on the binding it adds.
        /// </summary>
        private const string BINDING_PROTOCOL = "https";
        private const int IIS_MANAGED_VER = 7;

        private readonly string _iisApplicationPool;

        public const string IMAN_APP_POOL = @"IMan";
        public const string WEBAPI_IMAN_APP_POOL = @"IManWebAPI";
        /// <summary>
        /// Port placed in the binding information that BindCertificateToSite builds.
        /// </summary>
        public const string IMAN_APP_PORT = @"44304";

        /// <summary>
        /// The value is used as an application path segment without the leading slash (for "IMan"
        /// the lookup matches "/IMan"), not as a pool name; the pool name is looked up from it on
        /// every call.
        /// </summary>
        public IISHelper(string iisApplicationPool)
        {
            _iisApplicationPool = iisApplicationPool;
        }

        private enum IIS6AppPoolIdentity
        {
            LocalSystem,
            LocalService,
            NetworkService,
            SpecificUser
        }

        /// <summary>
        /// Returns 0.0 when the key is missing or either value is absent; for MajorVersion 10 and
        /// MinorVersion 0 it returns 10.0.
        /// </summary>
        public static Version GetIISVersion()
        {
            using (RegistryKey IISInfo = Registry.LocalMachine.OpenSubKey(IIS_REGKEY, false))
            {
                if (IISInfo != null)
                {
                    var majorVersion = IISInfo.GetValue(IIS_MAJOR_KEY, -1);
                    var minorVersion = IISInfo.GetValue(IIS_MINOR_KEY, -1);

                    // GetValue returns the -1 default for a missing value, so both checks are
                    // needed before casting; the (int) casts rely on the values being stored as
                    // DWORDs.
                    if (majorVersion != null && !majorVersion.Equals(-1) 
                        && minorVersion != null && !minorVersion.Equals(-1))
                    {
                        return new Version((int)majorVersion, (int)minorVersion);
                    }
                }
                return new Version(0, 0);
            }
        }

        /// <summary>
        /// Reports Unknown when no site has the application, rather than querying a pool by an
        /// empty name.
        /// </summary>
        public IISState GetIManAppPoolState()
        {
            var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
            return String.IsNullOrEmpty(iisAppPool) ? IISState.Unknown : GetAppPoolState(iisAppPool);
        }

        /// <summary>
        /// Check if IMan app pool is running in 32 bit mode.
        /// NOTE: Always return true if OS is not 64 bit.
        /// </summary>
        public bool IsIManAppPool32Bit
        {
            // On a 32-bit OS this reports true without touching IIS; on 64-bit it reports false
            // when the application is not found, otherwise the pool's Enable32BitAppOnWin64 flag.
            get
            {
                try
                {
                    if (!WindowsOS.Is64BitOperatingSystem)
                    {
                        return true;
                    }

                    var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                    if (String.IsNullOrEmpty(iisAppPool))
                    {
                        return false;
                    }

                    using (var manager = new ServerManager())
                    {
                        return manager.ApplicationPools[iisAppPool].Enable32BitAppOnWin64;
                    }
                }
                finally
                {
                    GC.Collect();
                }
            }

            // The setter does nothing on a 32-bit OS or when the application is not found;
            // otherwise it writes the flag and commits it.
            set
            {
                try
                {
                    if (!WindowsOS.Is64BitOperatingSystem)
                    {
                        return;
                    }

                    var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                    if (String.IsNullOrEmpty(iisAppPool))
                    {
                        return;
                    }

                    using (var manager = new ServerManager())
                    {
                        manager.ApplicationPools[iisAppPool].Enable32BitAppOnWin64 = value;
                        manager.CommitChanges();
                    }
                }
                finally
                {
                    GC.Collect();
                }
            }
        }
        /// <summary>
        /// Maps the pool's state onto the three-value IISState: transitional states count as the
        /// state being entered, so Stopping gives Stop and Starting gives Start.
        /// </summary>
        public static IISState GetAppPoolState(string appPoolId)
        {
            try
            {
                using (var iisManager = new ServerManager())
                {
                    switch (iisManager.ApplicationPools[appPoolId].State)
                    {
                        case ObjectState.Stopped:
                        case ObjectState.Stopping:
                            return IISState.Stop;
                        case ObjectState.Started:
                        case ObjectState.Starting:
                            return IISState.Start;
                        case ObjectState.Unknown:
                            return IISState.Unknown;
                        default:
                            return IISState.Unknown;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Does nothing when the application is not found, so callers get no signal that no recycle
        /// happened.
        /// </summary>
        public void RecycleIManAppPool()
        {
            var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
            if (!String.IsNullOrEmpty(iisAppPool))
            {
                RecycleAppPool(iisAppPool);
            }
        }

        /// <summary>
        /// Stops a given iis app pool
        /// </summary>
        public static void StopAppPool(string appPool)
        {
            ChangeStateAppPool(appPool, IISState.Stop);
        }

        /// <summary>
        /// Starts a given iis app pool
        /// </summary>
        public static void StartAppPool(string appPool)
        {
            ChangeStateAppPool(appPool, IISState.Start);
        }

        /// <summary>
        /// Recycles a given iis app pool
        /// </summary>
        public static void RecycleAppPool(string appPool)
        {
            ChangeStateAppPool(appPool, IISState.Recycle);
        }

        /// <summary>
        /// Returns if the App Pool where IIM is installed is configured to use the Default Identity
        /// </summary>
        public bool IManAppPoolUsingDefaultIdentity
        {
            // True only when the pool's identity type is ApplicationPoolIdentity; LocalSystem,
            // NetworkService, SpecificUser and the rest all give false.
            get
            {
                var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                using (var manager = new ServerManager())
                {
                    return manager.ApplicationPools[iisAppPool].ProcessModel.IdentityType == ProcessModelIdentityType.ApplicationPoolIdentity;
                }
            }
        }

        /// <summary>
        /// Returns IM AppPoolt Identity
        /// </summary>
        public string IManAppPoolIdentity
        {
            // For a specific user this returns the configured user name; for every other identity
            // type it returns the enum name, such as "ApplicationPoolIdentity".
            get
            {
                try
                {
                    string iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                    using (var manager = new ServerManager())
                    {
                        var pool = manager.ApplicationPools[iisAppPool];
                        if (pool.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser)
                        {
                            return pool.ProcessModel.UserName;
                        }
                        else
                        {
                            return pool.ProcessModel.IdentityType.ToString();
                        }
                    }
                }
                finally
                {
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Gets IM AppPoolt Idle timeout
        /// </summary>
        public double IManAppPoolIdleTimeOut
        {
            get
            {
                try
                {
                    string iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                    // Without the application there is no pool to read the timeout of.
                    if (String.IsNullOrEmpty(iisAppPool))
                    {
                        throw new InvalidOperationException(String.Format(UtilsWindowsRsrc.IIS_SITE_NOT_FOUND_FOR_APPPOOL_ERROR, _iisApplicationPool));
                    }
                    using (var manager = new ServerManager())
                    {
                        var time = manager.ApplicationPools[iisAppPool].ProcessModel.IdleTimeout;
                        // Returns the timeout in minutes, including fractions; a 20-minute timeout
                        // gives 20.0.
                        return time.TotalMinutes;
                    }
                }
                finally
                {
                    GC.Collect();
                }
            }
            set
            {
                try
                {
                    string iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                    // Without the application there is no pool to set the timeout of.
                    if (String.IsNullOrEmpty(iisAppPool))
                    {
                        throw new InvalidOperationException(String.Format(UtilsWindowsRsrc.IIS_SITE_NOT_FOUND_FOR_APPPOOL_ERROR, _iisApplicationPool));
                    }
                    using (var manager = new ServerManager())
                    {
                        // The cast truncates to whole minutes, so 20.7 is stored as 20 minutes and
                        // 0.5 as zero.
                        manager.ApplicationPools[iisAppPool].ProcessModel.IdleTimeout = (new TimeSpan(0, (int)value, 0));
                        manager.CommitChanges();
                    }
                }
                finally
                {
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Changes the App Pool Identity to use a given user (or alias)
        /// </summary>
        public void ChangeIManAppPoolIdentity(string userName, string password)
        {
            // Switches the pool to SpecificUser and stores the given user name and password in the
            // pool configuration in one commit.
            try
            {
                var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                // Without the application there is no pool to change the identity of.
                if (String.IsNullOrEmpty(iisAppPool))
                {
                    throw new InvalidOperationException(String.Format(UtilsWindowsRsrc.IIS_SITE_NOT_FOUND_FOR_APPPOOL_ERROR, _iisApplicationPool));
                }
                using (var manager = new ServerManager())
                {
                    var pool = manager.ApplicationPools[iisAppPool];
                    pool.ProcessModel.IdentityType = ProcessModelIdentityType.SpecificUser;
                    pool.ProcessModel.UserName = userName;
                    pool.ProcessModel.Password = password;
                    manager.CommitChanges();
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with "ApplicationPoolIdentity", the name
        /// IManAppPoolIdentity returns for that identity type.
        /// </summary>
        public static bool IsDefaultAppPoolUser(string username)
        {
            return username == Pelrobex.Utils.IISHelper.IIS7_DEFAULT_APP_POOL_USER;
        }

        /// <summary>
        /// Sets the identity type back to ApplicationPoolIdentity.
        /// </summary>
        public void RestoreIManAppPoolIdentityToDefault()
        {
            try
            {
                var iisAppPool = GetIManAppPoolId(_iisApplicationPool);
                using (var manager = new ServerManager())
                {
                    manager.ApplicationPools[iisAppPool].ProcessModel.IdentityType = ProcessModelIdentityType.ApplicationPoolIdentity;
                    manager.CommitChanges();
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void BindCertificateToSite(string certificateName, X509Certificate2 certWithPrivateKey, string applicationPool, string storeName)
        {
            // The binding information is "*:44304:" followed by the given name, so "web01" gives
            // "*:44304:web01", meaning all addresses, port 44304, host header web01.
            var bindingInformation = "*" + ":" + IMAN_APP_PORT + ":" + certificateName;
            using (var manager = new ServerManager())
            {
                Site iimanSite = null;
                // The loops never break, so if several sites host an application at that path, the
                // last one found is used.
                foreach (var site in manager.Sites)
                {
                    foreach (var application in site.Applications)
                    {
                        if (application.Path == @"/" + applicationPool)
                        {
                            iimanSite = site;
                        }
                    }
                }
                if (iimanSite == null)
                {
                    throw new InvalidOperationException(String.Format(UtilsWindowsRsrc.IIS_SITE_NOT_FOUND_FOR_APPPOOL_ERROR, applicationPool));
                }

                foreach (var bind in iimanSite.Bindings)
                {
                    // An existing HTTPS binding with the same information is removed first so the
                    // new certificate replaces it rather than conflicting with it; the break is
                    // needed because the collection is changed while it is being enumerated.
                    if (bind.Protocol.Equals(BINDING_PROTOCOL, StringComparison.OrdinalIgnoreCase) && bind.BindingInformation.Equals(bindingInformation, StringComparison.OrdinalIgnoreCase))
                    {
                        iimanSite.Bindings.Remove(bind);
                        break;
                    }
                }

                // The certificate is referenced by its hash in the named store; its private key
                // must already be installed there.
                iimanSite.Bindings.Add(bindingInformation, certWithPrivateKey.GetCertHash(), storeName).Protocol = BINDING_PROTOCOL;
                manager.CommitChanges();
            }
        }

        /// <summary>
        /// Each transition runs only from the matching stable state: Start acts only on a Stopped
        /// pool and Stop only on a Started one, so a pool that is Starting or Stopping is left
        /// alone.
        /// </summary>
        private static void ChangeStateAppPool(string appPoolId, IISState state)
        {
            try
            {
                using (var manager = new ServerManager())
                {
                    var appPool = manager.ApplicationPools[appPoolId];
                    switch (state)
                    {
                        case IISState.Start:
                            if (appPool.State == Microsoft.Web.Administration.ObjectState.Stopped)
                            {
                                appPool.Start();
                            }
                            break;
                        case IISState.Stop:
                            if (appPool.State == Microsoft.Web.Administration.ObjectState.Started)
                            {
                                appPool.Stop();
                            }
                            break;
                        case IISState.Recycle:
                            // Recycling a stopped pool starts it instead, because there is no
                            // running worker process to recycle.
                            if (appPool.State == Microsoft.Web.Administration.ObjectState.Stopped)
                            {
                                appPool.Start();
                            }
                            else if (appPool.State == Microsoft.Web.Administration.ObjectState.Started)
                            {
                                appPool.Recycle();
                                appPool.Recycle();
                            }
                            break;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Gets the application pool id for a given application pool
        /// </summary>
        private string GetIManAppPoolId(string applicationPool)
        {
            try
            {
                using (var iisManager = new ServerManager())
                {
                    // Returns the pool name of the first application whose path matches, searching
                    // sites in the order ServerManager lists them.
                    foreach (var site in iisManager.Sites)
                    {
                        foreach (var app in site.Applications)
                        {
                            if (app.Path == @"/" + applicationPool)
                            {
                                return app.ApplicationPoolName;
                            }
                        }
                    }
                }
                // An empty string means no application matched; instance callers test for it with
                // String.IsNullOrEmpty.
                return string.Empty;
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Exposes the IIS_IUSRS group name.
        /// </summary>
        public static string UserGroupName { get; } = IIS7_IIS_USR_GRP;
    }
}

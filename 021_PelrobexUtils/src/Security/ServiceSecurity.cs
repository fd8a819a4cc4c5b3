using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace Pelrobex.Utils.Security
{
    /// <summary>
    /// Class for manipulating Service security/credentials
    /// </summary>
    public class ServiceSecurity
    {
        #region [Structs]

        /// <summary>
        /// For API call
        /// </summary>
        struct QUERY_SERVICE_CONFIG
        {
            /// <summary>
            /// The fields must stay in this order and keep these types, because
            /// Marshal.PtrToStructure reads them in sequence from the native QUERY_SERVICE_CONFIG
            /// block that QueryServiceConfig writes.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            internal readonly ServiceType dwServiceType;
            [MarshalAs(UnmanagedType.U4)]
            internal readonly ServiceStartMode dwStartType;
            internal readonly int dwErrorControl;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string lpBinaryPathName;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string lpLoadOrderGroup;
            internal readonly int dwTagId;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string lpDependencies;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string lpServiceStartName;
            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string lpDisplayName;
        }

        #endregion

        #region [Constants]

        private const WELL_KNOWN_SID_TYPE LOCAL_SYSTEM_ACCOUNT_SID = WELL_KNOWN_SID_TYPE.WinLocalSystemSid;
        /// <summary>
        /// Passing this value (all bits set) for service type, start type and error control tells
        /// ChangeServiceConfig to leave those settings as they are.
        /// </summary>
        private const uint SERVICE_NO_CHANGE = uint.MaxValue;
        /// <summary>
        /// This is the Win32 error code for a buffer that is too small. It is the expected result
        /// of the first, size-probing QueryServiceConfig call.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        #endregion

        #region [Static Methods]

        /// <summary>
        /// Windows API imports
        /// </summary>
        /// <param name="hService"></param>
        /// <param name="nServiceType"></param>
        /// <param name="nStartType"></param>
        /// <param name="nErrorControl"></param>
        /// <param name="lpBinaryPathName"></param>
        /// <param name="lpLoadOrderGroup"></param>
        /// <param name="lpdwTagId"></param>
        /// <param name="lpDependencies"></param>
        /// <param name="lpServiceStartName"></param>
        /// <param name="lpPassword"></param>
        /// <param name="lpDisplayName"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool ChangeServiceConfig(SafeHandle hService, uint nServiceType, uint nStartType, uint nErrorControl, string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword, string lpDisplayName);

        /// <summary>
        /// Query service configuration - Windows API imports
        /// </summary>
        /// <param name="hService"></param>
        /// <param name="lpServiceConfig"></param>
        /// <param name="cbBufSize"></param>
        /// <param name="pcbBytesNeeded"></param>
        /// <returns></returns>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool QueryServiceConfig(SafeHandle hService, IntPtr lpServiceConfig, int cbBufSize, out int pcbBytesNeeded); 

        /// <summary>
        /// Change the service security credentials to the user and password supplied
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public static void ChangeServiceCredentials(string serviceName, string userName, string password)
        {
            using (ServiceController sc = new ServiceController(serviceName))
            {
                // The null strings and IntPtr.Zero leave the binary path, load order group, tag,
                // dependencies and display name unchanged. Only the logon account and password are
                // changed.
                if (!ChangeServiceConfig(sc.ServiceHandle, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, userName, password, null))
                {
                    throw new ExternalException("Error changing service configuration. Error - " + WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError()));
                }
            }
        }

        /// <summary>
        /// Check whether the service passed is running the default (System) user
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static bool ServiceRunningDefaultUser(string serviceName)
        {
            string account = GetServiceLogonUser(serviceName);
            // The account is parsed as it is: a name with no domain part counts as local, and a
            // domain-qualified name, such as the system authority account, keeps its own domain.
            UserIdentity account1 = UserIdentity.Parse(account);
            // The system account's name is looked up from its well-known SID because the name
            // differs between OS languages.
            string localisedSystemAccountName = account1.Domain + "\\" + SecurityIdentity.GetLocalisedNameFromWellKnownSid(WELL_KNOWN_SID_TYPE.WinLocalSystemSid);
            // QualifiedLogin turns "." and the machine name into the same form, so both sides are
            // compared alike. The comparison is an ordinal, case-sensitive string match.
            return account1.QualifiedLogin == UserIdentity.Parse(localisedSystemAccountName).QualifiedLogin;
        }

        /// <summary>
        /// Restore specified service back to default (System) user
        /// </summary>
        /// <param name="serviceName"></param>
        public static void RestoreServiceToDefault(string serviceName)
        {
            string localisedSystemAccountName = SecurityIdentity.GetLocalisedNameFromWellKnownSid(WELL_KNOWN_SID_TYPE.WinLocalSystemSid);
            // Win32 expects an empty password when a service runs as the local system account.
            ChangeServiceCredentials(serviceName, UserIdentity.Parse(localisedSystemAccountName).QualifiedLogin, string.Empty);
        }

        /// <summary>
        /// Fetch the service logon user for the service specified
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static string GetServiceLogonUser(string serviceName)
        {
            using (ServiceController sc = new ServiceController(serviceName))
            {
                int bytesNeeded;

                // Expect ERROR_INSUFFICIENT_BUFFER that returns the number of bytes needed to buffer
                bool queryResult = QueryServiceConfig(sc.ServiceHandle, IntPtr.Zero, 0, out bytesNeeded);
                // The buffer starts as IntPtr.Zero so the finally block can always free it.
                // FreeCoTaskMem ignores a zero pointer.
                IntPtr buffer = IntPtr.Zero;
                try
                {
                    if (!queryResult)
                    {
                        // Only the size-shortage error lets the method go on to allocate. Any
                        // other failure of the probe call throws.
                        if (WinAPIUtil.GetLastError() != ERROR_INSUFFICIENT_BUFFER)
                        {
                            throw new ExternalException("Error querying service configuration. Error - " + WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError()));
                        }

                        // Buffer for service security needed
                        buffer = Marshal.AllocCoTaskMem(bytesNeeded);
                    }

                    // Get security info
                    queryResult = QueryServiceConfig(sc.ServiceHandle, buffer, bytesNeeded, out bytesNeeded);
                    if (!queryResult)
                    {
                        throw new ExternalException("Error changing service configuration. Error - " + WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError()));
                    }

                    // Place the security credentials into a dedicated struct
                    QUERY_SERVICE_CONFIG readStruct = (QUERY_SERVICE_CONFIG) Marshal.PtrToStructure(buffer, typeof (QUERY_SERVICE_CONFIG));
                    // PtrToStructure has already copied the native string into a managed string,
                    // so the value is still valid after the buffer is freed below.
                    return readStruct.lpServiceStartName;
                }
                finally
                {
                    // This runs whether the method returns or throws, so the native buffer is
                    // always released.
                    Marshal.FreeCoTaskMem(buffer);
                }
            }
        }
        #endregion
    }
}

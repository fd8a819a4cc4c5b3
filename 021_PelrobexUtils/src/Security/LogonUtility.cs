/*
 * Tests whether a user name and password are accepted by the Windows LogonUser API, reporting the
 * system's error text when they are not.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// Convenience methods for testing a user name and password against the logon
	/// API.
	/// </summary>
	public class LogonUtility
	{

		// Logon API constants

		public enum LogonTypes : int {
			/// <summary>
			/// Logon type and provider values share this enum; LOGON32_PROVIDER_DEFAULT is passed
			/// as the provider argument, the others as the logon type.
			/// </summary>
			LOGON32_PROVIDER_DEFAULT = 0, 
			LOGON32_LOGON_INTERACTIVE = 2, 
			LOGON32_LOGON_NETWORK = 3, 
			LOGON32_LOGON_BATCH = 4, 
			LOGON32_LOGON_SERVICE = 5, 
			LOGON32_LOGON_UNLOCK = 7, 
			LOGON32_LOGON_NETWORK_CLEARTEXT = 8, 
			LOGON32_LOGON_NEW_CREDENTIALS = 9
		}

		private enum SecurityImpersonationLevel : int {
			SecurityAnonymous = 0,
			SecurityIdentification = 1,
			SecurityImpersonation = 2,
			SecurityDelegation = 3
		}

		// Logon API functions

		[DllImport("advapi32.dll")]
		private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

		[DllImport("advapi32.dll")]
		private static extern bool DuplicateToken(IntPtr ExistingTokenHandle, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle);

		[DllImport("kernel32.dll")]
		private static extern bool CloseHandle(IntPtr hObject);

		[DllImport("advapi32.dll")]
		private static extern bool ImpersonateLoggedOnUser(IntPtr hToken);
    
		/// <summary>
		/// Splits the name with UserIdentity.Parse into user and domain, attempts an interactive
		/// logon with the default provider, and on failure fills message with WinAPIUtil's text for
		/// the last error; the token handle is closed in the finally block whether or not the logon
		/// succeeded.
		/// </summary>
		public static bool CanLogon(string username, string password, ref string message) {
			IntPtr userToken = IntPtr.Zero;
            UserIdentity login = UserIdentity.Parse(username);
			bool result;

			try {
				result = LogonUser(login.UserName, login.Domain, password, (int) LogonTypes.LOGON32_LOGON_INTERACTIVE, (int) LogonTypes.LOGON32_PROVIDER_DEFAULT, ref userToken);
				if (!result) {
					message = WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError());
				}
				return result;
			} finally {
				CloseHandle(userToken);
			}

		}
	}
}

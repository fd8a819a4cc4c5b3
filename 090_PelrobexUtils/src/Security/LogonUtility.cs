using System;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils.Security
{
	public class LogonUtility
	{
		/// <summary>
		/// Mixes the provider value 0 with logon-type values. Only the LOGON32_LOGON_* members
		/// belong in dwLogonType.
		/// </summary>
		public enum LogonTypes:int {
			LOGON32_PROVIDER_DEFAULT    = 0,		// Use the standard logon provider for the system. 
			LOGON32_LOGON_INTERACTIVE   = 2,		// This logon type is intended for users who will be interactively using the computer, such as a user being logged on  
													// by a terminal server, remote shell, or similar process.
													// This logon type has the additional expense of caching logon information for disconnected operations;  
													// therefore, it is inappropriate for some client/server applications,
													// such as a mail server.

			LOGON32_LOGON_NETWORK		= 3,		// This logon type is intended for high performance servers to authenticate plaintext passwords.

			LOGON32_LOGON_BATCH			= 4,		// Indicates a batch-type logon type. This type is intended for batch servers, where processes may be executing
													// on behalf of a user without their direct intervention. This type is also for higher performance servers that process many
													// plaintext authentication attempts at a time, such as mail or Web servers.

			LOGON32_LOGON_SERVICE		= 5,		// Indicates a service-type logon. The account provided must have the service privilege enabled.

			LOGON32_LOGON_UNLOCK		= 7,		// This logon type is for GINA DLLs that log on users who will be interactively using the computer.
													// This logon type can generate a unique audit record that shows when the workstation was unlocked.
		
			LOGON32_LOGON_NETWORK_CLEARTEXT = 8,		// Windows Server 2003 and Windows XP: This logon type preserves the name and password in the authentication
													// package, which allows the server to make connections to other network servers while impersonating the client. 
													// A server can accept plaintext credentials from a client, call LogonUser, verify that the user can access
													// the system across the network, and still communicate with other servers.
													
			LOGON32_LOGON_NEW_CREDENTIALS = 9,		// Windows Server 2003 and Windows XP: This logon type allows the caller to clone its current token and
													// specify new credentials for outbound connections. The new logon session has the same local identifier
													// but uses different credentials for other network connections. 
													// This logon type is supported only by the LOGON32_PROVIDER_WINNT50 logon provider.
													// NOTE: Windows NT:  This value is not supported. 
		}

		#region API Decs

		/// <summary>
		/// On success phToken receives a primary token handle that the caller must close with
		/// CloseHandle.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint="LogonUser")]
		static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, 
			int dwLogonType, int dwLogonProvider, ref IntPtr phToken);


		/// <summary>
		/// Produces a second token at the given impersonation level. It is a separate handle that
		/// must also be closed.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint="DuplicateToken")]
		static extern bool DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		static extern bool CloseHandle(IntPtr handle);


		[DllImport("advapi32.dll", EntryPoint="ImpersonateLoggedOnUser")]
		static extern bool ImpersonateLoggedOnUser(IntPtr hToken);
		#endregion

		public LogonUtility() {}


		/// <summary>
		/// Checks credentials with an interactive logon. message is set only when the logon fails
		/// and is left unchanged otherwise. The user name is split into domain and account by
		/// UserIdentity.Parse.
		/// </summary>
		public static bool CanLogon(string username, string password, ref string message) {
			IntPtr tokenHandle = new IntPtr(0);
			UserIdentity login = UserIdentity.Parse(username);
			try {
				bool rt = LogonUser(login.UserName, login.Domain, password, (int) LogonTypes.LOGON32_LOGON_INTERACTIVE, 0, ref tokenHandle );
				if (!rt) {
					message = WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError());
				}
				return rt;
			} finally {
				CloseHandle(tokenHandle);
			}
		}

		/// <summary>
		/// Values follow the Win32 SECURITY_IMPERSONATION_LEVEL order. SecurityImpersonation (2)
		/// lets a thread act as the user on the local machine, while reaching other machines needs
		/// SecurityDelegation.
		/// </summary>
		enum SecurityImpersonationLevel:int {
			SecurityAnonymous      = 0,	
			SecurityIdentification = 1,
			SecurityImpersonation  = 2,
			SecurityDelegation     = 3,
		}

		/// <summary>
		/// Uses an interactive logon by default.
		/// </summary>
		public static WindowsImpersonationContext ImpersonateUser(string username, string password) {
			return ImpersonateUser(username, password, LogonTypes.LOGON32_LOGON_INTERACTIVE);
		}

		/// <summary>
		/// The caller must call Undo or Dispose on the returned context to restore the thread's own
		/// identity. Failure of either LogonUser or DuplicateToken raises ExternalException with
		/// the Win32 message.
		/// </summary>
		public static WindowsImpersonationContext ImpersonateUser(string username, string password, LogonTypes logonType) {
			IntPtr tokenHandle = new IntPtr(0);
			IntPtr dupeTokenHandle = new IntPtr(0);
			WindowsIdentity id;
			try {
				UserIdentity login = UserIdentity.Parse(username);
				bool returnValue = LogonUser(login.UserName, login.Domain, password, 
					(int)logonType, (int)LogonTypes.LOGON32_PROVIDER_DEFAULT, ref tokenHandle);
				if (!returnValue) {
					throw new System.Runtime.InteropServices.ExternalException("LogonUser Failed: " + WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError()));
				}
				bool ret = DuplicateToken(tokenHandle, (int) SecurityImpersonationLevel.SecurityImpersonation, ref dupeTokenHandle);
				
				if (!ret) {
					CloseHandle(tokenHandle);
					throw new System.Runtime.InteropServices.ExternalException("LogonUser Failed: " + WinAPIUtil.GetErrorMessage(WinAPIUtil.GetLastError()));
				}
				// WindowsIdentity keeps its own duplicate of the token, so the handles closed in
				// the finally block are not needed afterwards.
				id = new WindowsIdentity(dupeTokenHandle);
			} catch(Exception e) {
				throw e;
			} finally {
				// Only handles that were actually filled in are closed.
				if(tokenHandle != IntPtr.Zero) CloseHandle(tokenHandle);
				if(dupeTokenHandle != IntPtr.Zero) CloseHandle(dupeTokenHandle);
			}

			// create user context
			return id.Impersonate();
		}
	}
}

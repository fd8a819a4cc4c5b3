using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils
{
	/// <summary>
	/// The last Win32 error of a P/Invoke call declared with SetLastError, and its system text.
	/// </summary>
	public static class WinAPIUtil
	{
		public static int GetLastError()
		{
			return Marshal.GetLastWin32Error();
		}

		public static string GetErrorMessage(int errorCode)
		{
			return new Win32Exception(errorCode).Message;
		}
	}
}

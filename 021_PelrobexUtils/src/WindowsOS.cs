using System;

namespace Pelrobex.Utils
{
	public static class WindowsOS
	{
		/// <summary>
		/// True on a 64-bit OS even when this process runs as 32-bit.
		/// </summary>
		public static bool Is64BitOperatingSystem
		{
			get { return Environment.Is64BitOperatingSystem; }
		}
	}
}

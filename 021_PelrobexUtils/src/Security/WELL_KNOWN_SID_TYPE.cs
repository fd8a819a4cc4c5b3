namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// Win32 WELL_KNOWN_SID_TYPE values (the same numbers as WellKnownSidType).
	/// </summary>
	public enum WELL_KNOWN_SID_TYPE
	{
		WinWorldSid = 1,
		WinLocalSystemSid = 22,
		WinNetworkServiceSid = 24,
		WinUsersSid = 27
	}
}

using System.Security.Principal;

namespace Pelrobex.Utils.Security
{
	public static class SecurityIdentity
	{
		/// <summary>
		/// The account name of a well-known SID in the OS language, without its domain: "SYSTEM",
		/// "Users" or "Benutzer", for example.
		/// </summary>
		public static string GetLocalisedNameFromWellKnownSid(WELL_KNOWN_SID_TYPE sidType)
		{
			SecurityIdentifier sid = new SecurityIdentifier((WellKnownSidType)sidType, null);
			string account = ((NTAccount)sid.Translate(typeof(NTAccount))).Value;
			return account.Substring(account.IndexOf('\\') + 1);
		}
	}
}

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// Matches folder names against the wildcard patterns the directory interface uses.
	/// </summary>
	internal static class MailboxPattern
	{
		/// <summary>
		/// Short-circuits the most common pattern so no Wildcard is built for it.
		/// </summary>
		private const string MATCH_ALL = "*";

		/// <summary>
		/// Determines whether a name matches a wildcard pattern.
		/// </summary>
		internal static bool Matches(string name, string searchPattern)
		{
			// A null or empty pattern matches everything, as does "*".
			if (string.IsNullOrEmpty(searchPattern) || searchPattern == MATCH_ALL)
				return true;

			// A new Wildcard is built for every name tested, matched without regard to case; a
			// null name is matched as an empty string.
			return new Wildcard(searchPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase).IsMatch(name ?? string.Empty);
		}
	}
}

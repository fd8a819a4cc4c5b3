using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Data.Dialect {
	/// <summary>
	/// Factory for yielding a SQL Dialect (handles different database engines) based on the driver/provider criteria.
	/// </summary>
	public class DialectFactory {
		/// <summary>
		/// Order matters: the first dialect whose IsDialect matches wins, and SqlServer's substring
		/// test is checked before the prefix tests.
		/// </summary>
		private static readonly List<IDialect> _dialects = new List<IDialect> {
			new SqlServer(),
			new MySql(),
			new PostgreSQL(),
			new Oracle(),
			new Access(),
		};
		/// <summary>
		/// Determine the appropriate SQL Dialect for the driver or provider.
		/// </summary>
		/// <param name="providerDriver">Provider or Driver attribute for the connection string.</param>
		/// <returns>The matching dialect, or null if no dialect matches.</returns>
		public static IDialect GetDialect(string providerDriver) {
			// The name is upper-cased before matching, so dialects compare against upper-case
			// prefixes; a null name throws here.
			return _dialects.FirstOrDefault(d => d.IsDialect(providerDriver.ToUpperInvariant()));
		}
	}
}

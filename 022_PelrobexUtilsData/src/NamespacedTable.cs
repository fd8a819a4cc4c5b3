using System;
using System.Text.RegularExpressions;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Data {
	/// <summary>
	/// The <see cref="NamespacedTable"/> class.
	/// A namespaced table consists of a table and optionally a schema, i.e. uses.Product
	/// The namespace separator need not simply be a '.' char, VFP uses 'DBC!' as it's separator, i.e. NewTickets!Customer
	/// <br/><br/>
	/// The table can be presented in multiple ways, for DB2 example the following can all be specified:<br/><br/>
	/// SCHEMA..TABLE<br/>
	/// SCHEMA.TABLE<br/>
	/// TABLE<br/>
	/// "SCHEMA"."TABLE"<br/>
	/// SCHEMA."TABLE"<br/>
	/// "SCHEMA".TABLE<br/>
	/// "TABLE" or "SCHEMA.TABLE"
	/// <br/><br/>
	/// More complex names have to be handled, such as:<br/>
	/// CSSCHEMA.REMOTE.PRODUCT<br/>
	/// where PRODUCT is the table and REMOTE is the schema.<br/>
	/// <br/>
	/// Indeed, other even more complex names are possible:<br/>
	/// CSSCHEMA.REMOTE.PRODUCT.ITEM<br/>
	/// where ITEM is a schema on PRODUCT, which PRODUCT being a schema on REMOTE, so
	/// REMOTE is a catalog. Catalogs are only partly implemented.
	/// </summary>
	public class NamespacedTable {
		/// <summary>
		/// Parse without quotes allows fewer separators than this, so at most one, which yields a
		/// schema and a table.
		/// </summary>
		const int MAXIMUM_SEGMENT_COUNT = 2;
		string _table;

		public NamespacedTable (string table, IDatabase db) : this (null, table, db) { }

		/// <summary>
		/// The table must be non-null and non-empty. A null or empty namespace leaves the display
		/// name as the table alone. The separator is taken from db once, here.
		/// </summary>
		public NamespacedTable (string dbNamespace, string table, IDatabase db) {
			ExceptionExtensions.Check<EmptyTableNameException> (!string.IsNullOrEmpty (table), UtilsRsrc.NS_TABLE_EMPTY_TABLE);
			SchemaSeparator = db.SchemaSeparator;
			Namespace = dbNamespace;
			_table = table;

			if (string.IsNullOrEmpty (Namespace)) {
				// A part is quoted in the display name only when it contains the separator, so the
				// name stays unambiguous.
				DisplayName = EscapeIdentifierForDisplay (Table, db);
			} else {
				DisplayName = EscapeIdentifierForDisplay (Namespace, db) + db.SchemaSeparator + EscapeIdentifierForDisplay (Table, db);
			}
		}

		/// <summary>
		/// The namespace of this <see cref="NamespacedTable"/>.
		/// </summary>
		public string Namespace { get; private set; }

		/// <summary>
		/// The namespace separator.
		/// </summary>
		public string SchemaSeparator { get; private set; }

		/// <summary>
		/// The table of this <see cref="NamespacedTable"/>.
		/// All escape identifiers have been removed.
		/// </summary>
		public string Table {
			get { return _table; }
		}

		/// <summary>
		/// The display name for this namespaced table. This is the full name of the table
		/// with any escape identifiers replaced.
		/// </summary>
		public string DisplayName { get; private set; }

		/// <summary>
		/// Parse a string and return a <see cref="NamespacedTable"/> object.
		/// </summary>
		/// <param name="entity">The string to parse which will be split into its constituent parts.</param>
		/// <returns>A fully populated <see cref="NamespacedTable"/> object.</returns>
		/// <exception cref="ParseNamespacedTableException">
		/// Thrown if the entity string does not contain a valid namespaced table.
		/// For example containing more than two parts, TABLENAME or SCHEMANAME.TABLENAME would be valid.
		/// </exception>
		public static NamespacedTable Parse (string entity, IDatabase db) {
			var schemaSep = db.SchemaSeparator;

			// The pattern comes from the provider's DataSourceInformation. Each match is one
			// quoted segment, and the count picks how the name is split.
			var reg = new Regex (db.QuotedIdentifierPattern, RegexOptions.CultureInvariant);
			var matches = reg.Matches (entity);

			switch (matches.Count) {
			case 0:

				// there are no double quote delimiters, so the tablename is just split
				// on the separator
				return ParseNoMatch (entity, schemaSep, db);

			case 1:

				// there has been one double quote delimiter in the tablename, so the
				// tablename needs to be split more cleverly
				return ParsePartialMatch (entity, matches[0].Value, schemaSep, db);

			case 2:

				// there have been two double quote delimiters and so now the tablename
				// needs further splitting on just the double quote delimiters
				return ParseFullMatch (entity, matches[0].Value, matches[1].Value, schemaSep, db);

			default:

				// there are more than both two sets of double quote delimiters, or probably
				// just incomplete unmatched double quote delimiters
				throw new ParseNamespacedTableException (string.Format (UtilsRsrc.NS_TABLE_TOO_MANY_SEGMENTS, entity));
			}
		}

		/// <summary>
		/// Escapes the full name for this namespaced table, calling 
		/// <see cref="IDatabase.QuoteIdentifier(string)"/> on the namespace (when specified) and table parts of this
		/// <see cref="NamespacedTable"/>.
		/// The Namespace and the Table must be present.
		/// </summary>
		/// <returns>A fully escaped namespaced table.</returns>
		/// <example>
		/// "PRODUCTS"."TEST"
		/// </example>
		public string EscapeEntity (IDatabase db) {
			// Unlike DisplayName, every part is quoted here, for use in SQL text.
			return string.IsNullOrEmpty (Namespace)
				? db.QuoteIdentifier (Table)
				: db.QuoteIdentifier (Namespace) + db.SchemaSeparator + db.QuoteIdentifier (Table);
		}

		static NamespacedTable ParseNoMatch (string entity, string schemaSep, IDatabase db) {
			// With a "." separator, "S.T" has one separator and passes, but "A.B.C" has two and
			// throws.
			ExceptionExtensions.Check<ParseNamespacedTableException> (entity.CountChars (schemaSep) < MAXIMUM_SEGMENT_COUNT, UtilsRsrc.NS_TABLE_TOO_MANY_SEGMENTS, entity);
			var indexOfSep = entity.IndexOf (schemaSep, StringComparison.Ordinal);

			if (indexOfSep < 0) {
				return new NamespacedTable (entity, db);
			} else {
				// The table starts one character after the separator's index, so this split
				// assumes a single-character separator. For example, "S." yields an empty table
				// and throws EmptyTableNameException.
				return new NamespacedTable (entity.Left (indexOfSep), entity.Substring (indexOfSep + 1), db);
			}
		}

		static NamespacedTable ParsePartialMatch (string entity, string matchedValue, string schemaSep, IDatabase db) {
			var matchedLessQuotes = db.UnquoteIdentifier (matchedValue);

			// The whole entity is one quoted identifier, so its quotes are removed and there is no
			// namespace. For example, "SCHEMA.TABLE" in quotes becomes the table SCHEMA.TABLE.
			if (matchedValue.Length == entity.Length) {
				return new NamespacedTable (matchedLessQuotes, db);

			}
			// When the quoted part leads, it is the namespace and the text after the separator is
			// the table. That remaining text is used as written, without unquoting.
			if (entity.StartsWith (matchedValue, StringComparison.Ordinal)) {
				// Substring throws if fewer than schemaSep.Length characters follow the quoted
				// part.
				if (entity.Substring (matchedValue.Length, schemaSep.Length) == schemaSep) {
					return new NamespacedTable (matchedLessQuotes, entity.Substring (matchedValue.Length + schemaSep.Length), db);
				}
			} else {
				// When the quoted part does not lead, it is taken as the table and the text before
				// the separator as the namespace, as in SCHEMA."TABLE".
				if (entity.SubstringFromEnd (matchedValue.Length, schemaSep.Length) == schemaSep) {
					return new NamespacedTable (entity.SubstringFromEnd (matchedValue.Length + schemaSep.Length), matchedLessQuotes, db);
				}
			}

			// The quoted part is neither alone nor next to a separator, so the whole entity is
			// unquoted and used as the table.
			return new NamespacedTable (db.UnquoteIdentifier (entity), db);
		}

		static NamespacedTable ParseFullMatch (string entity, string matchedValue1, string matchedValue2, string schemaSep, IDatabase db) {
			// Both parts must be exactly quoted, separator, quoted, as in "S"."T". Any other
			// layout falls through to a single table made from the whole entity.
			if ((matchedValue1.Length + schemaSep.Length + matchedValue2.Length) == entity.Length &&
				entity.Substring (matchedValue1.Length, schemaSep.Length) == schemaSep) {
				return new NamespacedTable (db.UnquoteIdentifier (matchedValue1), db.UnquoteIdentifier (matchedValue2), db);
			}

			return new NamespacedTable (db.UnquoteIdentifier (entity), db);
		}

		string EscapeIdentifierForDisplay (string identifier, IDatabase db) {
			// For example, a table named A.B is shown quoted, while a plain AB is shown as is.
			if (!string.IsNullOrEmpty (identifier) && identifier.Contains (db.SchemaSeparator)) {
				// quote the identifier for display when it contains the schema separator
				identifier = db.QuoteIdentifier (identifier);
			}

			return identifier;
		}
	}
}

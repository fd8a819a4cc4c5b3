/*
 * Splits a possibly quoted "namespace, separator, table" string into its parts and renders them
 * back for display or SQL. The quoting pattern and the separator both come from the IDatabase
 * passed in. Parse counts the quoted segments with that pattern and hands off to one of three
 * helpers. Each helper ends in a constructor call, which computes DisplayName once.
 */
using System;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils.Data
{
    public class NamespacedTable
    {
        private const int MAXIMUM_SEGMENT_COUNT = 2;

        private string _table;

        public NamespacedTable(string table, IDatabase db)
            : this(null, table, db)
        {
        }

        public NamespacedTable(string dbNamespace, string table, IDatabase db)
        {
            // The condition requires a non-empty table name; the namespace may be null or empty.
            ExceptionExtensions.Check<EmptyTableNameException>(!string.IsNullOrEmpty(table), UtilsRsrc.NS_TABLE_EMPTY_TABLE);

            SchemaSeparator = db.SchemaSeparator;
            Namespace = dbNamespace;
            _table = table;

            if (string.IsNullOrEmpty(Namespace))
            {
                DisplayName = EscapeIdentifierForDisplay(Table, db);
            }
            else
            {
                DisplayName = EscapeIdentifierForDisplay(Namespace, db) + db.SchemaSeparator + EscapeIdentifierForDisplay(Table, db);
            }
        }

        public string Namespace { get; private set; }
        public string SchemaSeparator { get; private set; }
        public string Table
        {
            get { return _table; }
        }
        public string DisplayName { get; private set; }

        public static NamespacedTable Parse(string entity, IDatabase db)
        {
            string schemaSep = db.SchemaSeparator;
            // Each quoted identifier in the text becomes one match, so the match count says how
            // many segments were quoted.
            Regex regex = new Regex(db.QuotedIdentifierPattern, RegexOptions.CultureInvariant);
            MatchCollection matches = regex.Matches(entity);

            switch (matches.Count)
            {
                case 0:
                    return ParseNoMatch(entity, schemaSep, db);

                case 1:
                    return ParsePartialMatch(entity, matches[0].Value, schemaSep, db);

                case MAXIMUM_SEGMENT_COUNT:
                    return ParseFullMatch(entity, matches[0].Value, matches[1].Value, schemaSep, db);
            }

            throw new ParseNamespacedTableException(string.Format(UtilsRsrc.NS_TABLE_TOO_MANY_SEGMENTS, entity));
        }

        public string EscapeEntity(IDatabase db)
        {
            if (string.IsNullOrEmpty(Namespace))
            {
                return db.QuoteIdentifier(Table);
            }

            return db.QuoteIdentifier(Namespace) + db.SchemaSeparator + db.QuoteIdentifier(Table);
        }

        private static NamespacedTable ParseNoMatch(string entity, string schemaSep, IDatabase db)
        {
            // Unquoted text: with "." as the separator, "dbo.Orders" passes this check, but
            // "a.b.c" fails because its separator count reaches two.
            ExceptionExtensions.Check<ParseNamespacedTableException>(StringUtils.CountChars(entity, schemaSep) < MAXIMUM_SEGMENT_COUNT, UtilsRsrc.NS_TABLE_TOO_MANY_SEGMENTS, entity);

            int dotIndex = entity.IndexOf(schemaSep, StringComparison.Ordinal);

            if (dotIndex < 0)
            {
                return new NamespacedTable(entity, db);
            }
            else
            {
                // Splits at the first separator, so "dbo.Orders" gives namespace "dbo" and table
                // "Orders". The table is taken from one character past the separator's start.
                return new NamespacedTable(StringUtils.Left(entity, dotIndex), entity.Substring(dotIndex + 1), db);
            }
        }

        private static NamespacedTable ParsePartialMatch(string entity, string matchedValue, string schemaSep, IDatabase db)
        {
            string strippedValue = db.UnquoteIdentifier(matchedValue);

            // The quoted segment spans the whole entity, so it is the table alone.
            if (matchedValue.Length == entity.Length)
            {
                return new NamespacedTable(strippedValue, db);
            }

            if (entity.StartsWith(matchedValue, StringComparison.Ordinal))
            {
                // The quoted segment comes first. If a separator follows it, it is the namespace,
                // and the rest, left as written, is the table.
                if (entity.Substring(matchedValue.Length, schemaSep.Length) == schemaSep)
                {
                    return new NamespacedTable(
                        strippedValue,
                        entity.Substring(matchedValue.Length + schemaSep.Length),
                        db);
                }
            }
            else
            {
                // The quoted segment comes last. If a separator precedes it, it is the table, and
                // the text before the separator is the namespace.
                if (StringUtils.SubstringFromEnd(entity, matchedValue.Length, schemaSep.Length) == schemaSep)
                {
                    return new NamespacedTable(
                        StringUtils.SubstringFromEnd(entity, matchedValue.Length + schemaSep.Length),
                        strippedValue,
                        db);
                }
            }

            // Anything else, such as a quoted segment with no separator beside it, becomes one
            // table name made from the whole unquoted entity.
            return new NamespacedTable(db.UnquoteIdentifier(entity), db);
        }

        private static NamespacedTable ParseFullMatch(string entity, string matchedValue1, string matchedValue2, string schemaSep, IDatabase db)
        {
            // The two segments and one separator must fill the entity exactly. With bracket
            // quoting and ".", "[dbo].[Orders]" gives 5 + 1 + 8 = 14, the entity's length.
            if ((matchedValue1.Length + schemaSep.Length + matchedValue2.Length) == entity.Length)
            {
                if (entity.Substring(matchedValue1.Length, schemaSep.Length) == schemaSep)
                {
                    return new NamespacedTable(db.UnquoteIdentifier(matchedValue1), db.UnquoteIdentifier(matchedValue2), db);
                }
            }

            return new NamespacedTable(db.UnquoteIdentifier(entity), db);
        }

        private string EscapeIdentifierForDisplay(string identifier, IDatabase db)
        {
            // Only parts containing the separator are quoted, so a table named "a.b" shows quoted
            // while plain names stay readable.
            if (!string.IsNullOrEmpty(identifier) && identifier.Contains(db.SchemaSeparator))
            {
                identifier = db.QuoteIdentifier(identifier);
            }

            return identifier;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Text.RegularExpressions;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform.Db
{
    // Shared parsing, validation and resolution of the parameterised connection
    // string syntax for the database Reader and Writer. A parameter is written
    // either inside a value segment as %[name], or shorthand as a segment whose
    // whole value is %name.
    public static class DbConnectionParameters
    {
        // Segments are separated by semicolons and assignments by equals.
        private const char SEGMENT_SEPARATOR = ';';
        private const char ASSIGNMENT = '=';
        private const string LONG_FORM_PREFIX = "%[";
        private const string LONG_FORM_SUFFIX = "]";

        // Long form: a name enclosed in %[ and ].
        private static readonly Regex LONG_FORM = new Regex(@"%\[([A-Za-z0-9_]+)\]",
                                                            RegexOptions.Compiled);

        // Shorthand form: a segment whose whole value is a %name token.
        private static readonly Regex SHORT_FORM_VALUE = new Regex(@"^%([A-Za-z0-9_]+)$",
                                                                   RegexOptions.Compiled);

        // Materialised values are substituted textually, so a value is only ever
        // permitted containing characters that cannot alter the structure of the
        // connection string: quotes, semicolons and equals are excluded.
        private static readonly Regex DISALLOWED_VALUE_CHARACTER = new Regex(@"[^A-Za-z0-9 _.\-\\/:,@()#]",
                                                                             RegexOptions.Compiled);

        // The names of the parameters in a connection string, each name once and
        // ignoring case, in the order they first appear. When every name is
        // numeric the names are ordered numerically.
        public static List<String> Detect(String connectionString)
        {
            List<String> result = new List<String>();

            if (String.IsNullOrEmpty(connectionString))
            {
                return result;
            }

            // Long-form names are collected before shorthand ones, so they come first in the
            // non-numeric order.
            foreach (Match match in LONG_FORM.Matches(connectionString))
            {
                // Group 1 holds the bare name without %[ and ].
                AddDistinct(result, match.Groups[1].Value);
            }

            foreach (String segment in connectionString.Split(SEGMENT_SEPARATOR))
            {
                Int32 position = segment.IndexOf(ASSIGNMENT);

                if (position == -1)
                {
                    continue;
                }

                // The value is trimmed, so "Key= %a " counts as shorthand, but a segment such as
                // "Key=x%a" does not.
                Match shortMatch = SHORT_FORM_VALUE.Match(segment.Substring(position + 1).Trim());

                if (shortMatch.Success)
                {
                    AddDistinct(result, shortMatch.Groups[1].Value);
                }
            }

            return Ordered(result);
        }

        private static List<String> Ordered(List<String> names)
        {
            // A single non-numeric name keeps the whole list in first-appearance order.
            if (!names.All(IsOrdinal))
            {
                return names;
            }

            // Only reached when every name parses as Int32, so Parse cannot throw here; "10" then
            // sorts after "2" rather than before it.
            return names.OrderBy(name => Int32.Parse(name)).ToList();
        }

        private static Boolean IsOrdinal(String name)
        {
            return Int32.TryParse(name, out Int32 ordinal);
        }

        // Builds the full parameter collection from the connection string, a
        // field mapping map and a sample value map.
        public static List<DbConnectionParameter> Load(String connectionString,
                                                       String fieldMap, String sampleMap)
        {
            Dictionary<String, String> fields = ParseMap(fieldMap);
            Dictionary<String, String> samples = ParseMap(sampleMap);

            return Detect(connectionString).Select(name => new DbConnectionParameter
            {
                Name = name,
                FieldName = ValueOrEmpty(fields, name),
                SampleValue = ValueOrEmpty(samples, name)

            }).ToList();
        }

        // Resolves the %[name] and %name references in a connection string with
        // the supplied values.
        public static String Resolve(String connectionString, IDictionary<String, String> values)
        {
            // With nothing to substitute the template is returned as is, unresolved tokens
            // included, and no structure check runs.
            if (String.IsNullOrEmpty(connectionString) || values == null || values.Count == 0)
            {
                return connectionString;
            }

            foreach (KeyValuePair<String, String> pair in values)
            {
                // Every value is checked before any substitution, so a single rejected value
                // leaves the connection string untouched and throws.
                EnsureValuePermitted(pair.Key, pair.Value);
            }

            String resolved = connectionString;

            // Longer keys are replaced first so that a key which is a prefix of another, such as
            // "id" within "id2", cannot consume part of the longer token.
            foreach (String key in values.Keys.OrderByDescending(key => key.Length))
            {
                resolved = resolved.Replace(LONG_FORM_PREFIX + key + LONG_FORM_SUFFIX, values[key]);
                // Handles the shorthand %name form for this one key; the long form has already
                // been replaced on the line before.
                resolved = ConnectionStringParser.ReplaceTokenisedConnection(
                               resolved, new Dictionary<String, String> { { key, values[key] } });
            }

            // Compared against the original template, not the partly resolved string, so the keys
            // of the final result must match what the author wrote.
            EnsureStructurePreserved(connectionString, resolved);

            return resolved;
        }

        // Rejects any substituted character that could alter the structure of a
        // connection string.
        public static void EnsureValuePermitted(String name, String value)
        {
            // Null or empty values pass, so a parameter may resolve to nothing.
            if (!String.IsNullOrEmpty(value) && DISALLOWED_VALUE_CHARACTER.IsMatch(value))
            {
                throw new DbWriterException(String.Format(TransformRsrc.DB_CONNECT_PARAM_ILLEGAL_VALUE, name));
            }
        }

        // Substituting values into a parameterised connection string must not
        // change its structure: the resolved string must be of the same type and,
        // where the template parses, carry the same keys in the same order.
        public static void EnsureStructurePreserved(String template, String resolved)
        {
            ConnectionStringType type = PelrobexDatabaseUtilities.DetermineConnectionStringType(template);

            if (PelrobexDatabaseUtilities.DetermineConnectionStringType(resolved) != type)
            {
                throw new DbWriterException(TransformRsrc.DB_CONNECT_PARAM_STRUCTURE_CHANGED);
            }

            DbConnectionStringBuilder templateParts = TryParse(template, type);

            // A template the builder cannot parse is checked only for its connection string type,
            // not for its keys.
            if (templateParts == null)
            {
                return;
            }

            DbConnectionStringBuilder resolvedParts = TryParse(resolved, type);

            if (resolvedParts == null || !KeysMatch(templateParts, resolvedParts))
            {
                throw new DbWriterException(TransformRsrc.DB_CONNECT_PARAM_STRUCTURE_CHANGED);
            }
        }

        private static DbConnectionStringBuilder TryParse(String connectionString,
                                                          ConnectionStringType type)
        {
            try
            {
                DbConnectionStringBuilder parts = type == ConnectionStringType.ODBC
                                                              ? (DbConnectionStringBuilder)new OdbcConnectionStringBuilder()
                                                              : new DbConnectionStringBuilder();
                parts.ConnectionString = connectionString;
                return parts;
            }
            catch (ArgumentException)
            {
                // Only ArgumentException is treated as unparseable; any other exception propagates
                // to the caller.
                return null;
            }
        }

        // Compares the keys in order, ignoring case.
        private static Boolean KeysMatch(DbConnectionStringBuilder template, DbConnectionStringBuilder resolved)
        {
            // A key that is renamed, added, dropped or reordered by substitution counts as a
            // mismatch.
            return template.Keys.Cast<String>()
                           .SequenceEqual(resolved.Keys.Cast<String>(), StringComparer.InvariantCultureIgnoreCase);
        }

        // Parses a name=value; map.
        public static Dictionary<String, String> ParseMap(String map)
        {
            if (String.IsNullOrEmpty(map))
            {
                return new Dictionary<String, String>(StringComparer.InvariantCultureIgnoreCase);
            }

            try
            {
                // Passes true as the second argument, the same as ToMap, so parsing and writing
                // use one convention.
                return ConnectionStringParser.ParseStringIntoTokens(map, true);
            }
            catch (FormatException)
            {
                // A malformed map is treated as empty rather than failing, so every parameter then
                // has an empty field or sample.
                return new Dictionary<String, String>(StringComparer.InvariantCultureIgnoreCase);
            }
        }

        public static String ToMap(Dictionary<String, String> values)
        {
            return ConnectionStringParser.ToKeyValueString(values, true);
        }

        private static String ValueOrEmpty(Dictionary<String, String> map, String name)
        {
            // A key present with a null value also yields an empty string.
            return map.TryGetValue(name, out String value) ? value ?? String.Empty : String.Empty;
        }

        private static void AddDistinct(List<String> names, String name)
        {
            // Case-insensitive, so "Id" and "ID" give one parameter, spelled as it first appeared.
            if (!names.Contains(name, StringComparer.InvariantCultureIgnoreCase))
            {
                names.Add(name);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Extension methods for converting a connection string into tokens and vice versa
    /// </summary>
    public static class ConnectionStringParser
    {
        /// <summary>
        /// Connection string -> Value separator
        /// </summary>
        private const char ASSIGNMENT = '=';
        /// <summary>
        /// Value separator
        /// </summary>
        private const char VALUE_SEPARATOR = ';';

        /// <summary>
        /// Expands a connection string into it's individual tokens
        /// </summary>
        /// <param name="connectionString">String to expand</param>
        /// <returns>A dictionary collection of the broken down connection strings</returns>
        public static Dictionary<string, string> ParseStringIntoTokens(this string connectionString)
        {
            return ParseStringIntoTokens(connectionString, false);
        }


        /// <summary>
        /// Expands a connection string into it's individual tokens
        /// </summary>
        /// <param name="connectionString">String to expand</param>
        /// <param name="unescape">Connection string is stored as an escaped string</param>
        /// <returns>A dictionary collection of the broken down connection strings</returns>
        public static Dictionary<string, string> ParseStringIntoTokens(this string connectionString, bool unescape)
        {
            var outputDict =
                new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Null or whitespace input yields an empty, case-insensitive dictionary.
            connectionString = connectionString?.Trim();

            if (string.IsNullOrEmpty(connectionString))
            {
                return outputDict;
            }

            var propertyIndex = 0;
            do
            {
                string property =
                    ParseString(connectionString, unescape, VALUE_SEPARATOR, ref propertyIndex);

                if (!string.IsNullOrEmpty(property))
                {
                    int delimiterIndex = 0;
                    var key = ParseString(property, unescape, ASSIGNMENT, ref delimiterIndex).Trim();
                    // Delimiter index beyond the length means no '=' was found in the token, so
                    // "abc" alone is rejected.
                    if (string.IsNullOrEmpty(key) || delimiterIndex > property.Length)
                    {
                        throw new FormatException(string.Format(UtilsRsrc.CONNECT_STRING_PARSE_INVALID_TOKEN_FMT, property));
                    }

                    // Example: "Server = x " gives key "Server" and value "x".
                    var value = property.Substring(delimiterIndex + 1).Trim();
                    if (unescape)
                    {
                        value = UnescapeString(value);
                    }

                    // Duplicate keys, compared case-insensitively, throw ArgumentException.
                    outputDict.Add(key, value);
                }

                // Skips past the separator; ParseString sets position to length+1 when no
                // separator remains, which ends the loop.
                propertyIndex++;

            } while (propertyIndex < connectionString.Length);

            return outputDict;
        }

        /// <summary>
        /// Generates a connection string from a collection of key-value pairs. This does not escape semi-colons so
        /// is not suitable for actual use by a data connection
        /// </summary>
        /// <param name="tokens">Collection of values to join</param>
        /// <returns>Concatenated string</returns>
        public static string ToKeyValueString(this Dictionary<string, string> tokens)
        {
            // Values are joined raw, so a value containing ';' or '=' will not round-trip through
            // ParseStringIntoTokens.
            return string.Join(VALUE_SEPARATOR.ToString(), tokens.Select(p => p.Key + ASSIGNMENT + p.Value).ToArray());
        }

        /// <summary>
        /// Generates a connection string from a collection of key-value pairs
        /// </summary>
        /// <param name="tokens">Collection of values to join</param>
        /// <param name="escape">Escapes any semi-colons or equals in the key and value strings</param>
        /// <returns>Concatenated string</returns>
        public static string ToKeyValueString(this Dictionary<string, string> tokens, bool escape)
        {
            // Only values are escaped; keys containing ';' or '=' still break parsing.
            return string.Join(VALUE_SEPARATOR.ToString(), tokens.Select(p => p.Key + ASSIGNMENT + (escape ? EscapeString(p.Value) : p.Value)).ToArray());
        }

        /// <summary>
        /// Replaces any substitution tokens in the connection string with specified values
        /// </summary>
        /// <param name="connectionString">Connection string to replace</param>
        /// <param name="replacements">Collection of substitutions to make</param>
        /// <returns>A new connection string</returns>
        public static string ReplaceTokenisedConnection(string connectionString, IDictionary<string, string> replacements)
        {
            var replaceToken = GlobalResources.GLOB_REPLACEMENT_IDENTIFIER;
            // Returns the input untouched when there are no replacements or no marker; a null
            // connectionString with replacements throws.
            if (replacements == null || replacements.Count == 0 || connectionString.IndexOf(replaceToken) == -1)
            {
                return connectionString;
            }

            string result = connectionString;
            foreach (var key in replacements.Keys)
            {
                // Replacements run in dictionary order, so a key that is a prefix of another can
                // consume part of the longer token.
                result = result.Replace(replaceToken + key, replacements[key]);
            }

            return result;
        }

        /// <summary>
        /// Splits a string at the specified charater location, accounting for escaped characters
        /// </summary>
        /// <param name="connectionString">String to split</param>
        /// <param name="escape">The string is an escaped string. The delimiter character must be preceeded by \ to be of signficance</param>
        /// <param name="separator">Character which splits the string</param>
        /// <param name="position">Start tokenising at this character location</param>
        /// <returns>Tokenised string</returns>
        private static string ParseString(string connectionString, bool escape, char separator, ref int position)
        {

            int startPosition = position;

            for (var keyIndex = startPosition; keyIndex < connectionString.Length; keyIndex++)
            {
                if (connectionString[keyIndex] == separator)
                {
                    // A separator at index 0 in escape mode reads index -1 and throws
                    // IndexOutOfRangeException.
                    if ((escape && connectionString[keyIndex - 1] != '\\') || !escape)
                    {
                        position = keyIndex;
                        var result = connectionString.Substring(startPosition, keyIndex - startPosition);

                        if (escape)
                        {
                            result = UnescapeString(result);
                        }

                        return result;
                    }
                }
            }

            // Length+1 signals "no separator found" to callers, which use it both to end the loop
            // and to detect a missing '='.
            position = connectionString.Length + 1;
            return connectionString.Substring(startPosition);
        }

        /// <summary>
        /// Removes all string escape characters from the supplied string
        /// </summary>
        /// <param name="str">String to unescape</param>
        /// <returns>String with escapes remove</returns>
        private static string UnescapeString(string str)
        {
            return str.Replace("\\" + VALUE_SEPARATOR, VALUE_SEPARATOR.ToString()).Replace("\\" + ASSIGNMENT, ASSIGNMENT.ToString());
        }

        /// <summary>
        /// Escapes the supplied string
        /// </summary>
        /// <param name="str">String to unescape</param>
        /// <returns>String with escapes remove</returns>
        private static string EscapeString(string str)
        {
            // Backslashes themselves are not escaped, so a value ending in '\' followed by a
            // separator will not parse back correctly.
            return str.Replace(VALUE_SEPARATOR.ToString(), "\\" + VALUE_SEPARATOR).Replace(ASSIGNMENT.ToString(), "\\" + ASSIGNMENT);
        }
    }
}

/*
 * Static text helpers that share no state except a cached list separator.
 * DeserializePipeDelimitedString and SerializePipeDelimitedField convert between a dictionary and
 * text made of key:value pairs, each followed by a pipe. SplitDelimitedLine cuts a line at a one-
 * or multi-character delimiter, skipping double-quoted sections, and NormaliseString strips one
 * pair of matching outer quotes from each piece. WildcardMatch turns * and ? patterns into a
 * regular expression.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils
{
    public class TextUtil
    {
        #region Constants

        private const string FLD_DEF_PROP_SEPARATOR = "|";
        private const string FLD_VAL_SEPARATOR = ":";

        #endregion Constants

        #region Fields

        private static string _listSeparator;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read from the current culture on first use and then kept, so later culture changes are
        /// not seen unless the cached value is empty.
        /// </summary>
        public static string ListSeparator
        {
            get
            {
                if ( string.IsNullOrEmpty( _listSeparator ) )
                {
                    _listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                }

                return _listSeparator;
            }
        }

        #endregion Properties

        #region Methods

        public static Dictionary<string, string> DeserializePipeDelimitedString( string field )
        {
            var properties = new Dictionary<string, string>();
            // StringSplitOptions.None keeps empty entries; the loop skips them, so the trailing
            // pipe from SerializePipeDelimitedField adds nothing.
            string[] fieldDefinitions = field.Split( new[] { FLD_DEF_PROP_SEPARATOR }, StringSplitOptions.None );

            for ( var i = 0; i <= fieldDefinitions.GetUpperBound( 0 ); i++ )
            {
                string fieldDefinition = fieldDefinitions[i];
                if ( !string.IsNullOrEmpty( fieldDefinition ) )
                {
                    // Only the first colon splits, so "a:b:c" gives key "a" and value "b:c"; a
                    // repeated key makes Dictionary.Add throw.
                    int valSep = fieldDefinition.IndexOf( FLD_VAL_SEPARATOR );
                    if ( valSep == -1 )
                    {
                        throw new FormatException( UtilsRsrc.TEXT_UTL_DESERIALISE_PARSE_ERROR );
                    }

                    properties.Add(
                        fieldDefinition.Substring( 0, valSep ),
                        fieldDefinition.Substring( valSep + 1, fieldDefinition.Length - ( valSep + 1 ) ) );
                }
            }

            return properties;
        }

        public static string SerializePipeDelimitedField( Dictionary<string, string> properties )
        {
            var serializedField = new StringBuilder();
            foreach ( string key in properties.Keys )
            {
                // Each pair gets a trailing pipe, so {a=1, b=2} becomes "a:1|b:2|"; keys holding a
                // colon or values holding a pipe do not read back the same.
                serializedField.Append( string.Format( "{0}{1}{2}{3}", key, FLD_VAL_SEPARATOR, properties[key], FLD_DEF_PROP_SEPARATOR ) );
            }

            return serializedField.ToString();
        }

        public static string[] SplitDelimitedLine( string line, string delimiter )
        {
            int startIndex = 0;
            char currentChar = ' ';
            char[] delChars = delimiter.ToCharArray(); // just in case we have a string delimiter
            int numDelChars = delChars.Length;
            // An empty delimiter returns the whole line as one element, without quote stripping.
            if ( numDelChars == 0 )
            {
                return new[] { line };
            }

            bool hasMultiCharDel = numDelChars > 1;
            int lineLen = line.Length;

            var tokens = new List<string>();

            for ( var i = 0; i < line.Length; i++ )
            {
                // A double quote moves i to its closing quote, so delimiters inside quotes are
                // passed over; single quotes get no such handling here.
                currentChar = line[i];

                // in quotes
                if ( currentChar == '"' )
                {
                    // look for terminator
                    i = line.IndexOf( currentChar, i + 1 );
                    if ( i == -1 )
                    {
                        throw new UnterminatedQuoteException( string.Format( UtilsRsrc.STR_SPLIT_UNTERMINATED_QUOTE, currentChar, i ) );
                    }
                }
                // delimiter
                else if ( currentChar == delChars[0] )
                {
                    bool matchLine = false;
                    // scan the rest of the delimiter
                    if ( hasMultiCharDel )
                    {
                        // The remaining delimiter characters are compared only if the whole
                        // delimiter fits before the line ends.
                        if ( i + numDelChars <= lineLen )
                        {
                            bool delMatch = true;
                            for ( var delPtr = 1; delPtr < numDelChars; delPtr++ )
                            {
                                if ( line[i + delPtr] != delimiter[delPtr] )
                                {
                                    delMatch = false;
                                    break;
                                }
                            }

                            matchLine = delMatch;
                        }
                    }
                    else
                    {
                        matchLine = true;
                    }

                    // got tokens!
                    if ( matchLine )
                    {
                        // Adjacent delimiters give empty tokens: "a,,b" with "," yields "a", "",
                        // "b".
                        string s = line.Substring( startIndex, i - startIndex );
                        tokens.Add( NormaliseString( s ) );

                        // update position (first character of next token)
                        startIndex = i + numDelChars;
                        // Leaves i on the delimiter's last character so the loop increment lands
                        // on the next token; "x::y" with "::" matches at i=1, giving "x",
                        // startIndex 3 and i 2.
                        i = ( i + numDelChars ) - 1;
                    }
                }
            }

            // add the last token
            tokens.Add( NormaliseString( line.Substring( startIndex ) ) );

            // The text after the last delimiter is always added, so an empty line yields one empty
            // string.
            return tokens.ToArray();
        }

        private static string NormaliseString( string str )
        {
            int strLen = str.Length;
            // A one-character string, even a lone quote, is kept; "''" becomes "" and "'ab'"
            // becomes "ab".
            if ( strLen > 1 )
            {
                char first = str[0];

                // check quotes
                if ( first == '\'' || first == '"' )
                {
                    if ( first == str[strLen - 1] )
                    {
                        str = str.Substring( 1, strLen - 2 );
                    }
                }
            }

            return str;
        }

        /// <summary>
        /// Compares a string with a pattern.
        /// </summary>
        /// <param name="pattern">Pattern to check against.  This can contain any system string wildcard character.</param>
        /// <param name="toMatch">Target string to check.</param>
        /// <returns>True if the target string matches the pattern.</returns>
        public static bool WildcardMatch( string pattern,
            string toMatch )
        {
            // Regex.Escape turns * and ? into \* and \?, which become .* and .; other characters
            // such as '.' stay literal, and the anchors force a whole match, so "a*.txt" matches
            // "ABC.TXT".
            pattern = "^" + Regex.Escape( pattern ).Replace( "\\*", ".*" ).Replace( "\\?", "." ) + "$";
            var reg = new Regex( pattern, RegexOptions.IgnoreCase );
            return reg.IsMatch( toMatch );
        }

        #endregion Methods
    }
}

/*
 * Splits a JSON-path statement into tokens, one per Next call. Each call skips whitespace and
 * picks a scanner from the first character. The scanner moves _position past the token and returns
 * the token's type, raw text and zero-based start. LexDecimal, LexName and LexQuoted each scan
 * ahead from that start and write the end back to _position, so the lexer is a single forward
 * cursor that must be read in order. Keywords are told apart from names only after a whole name
 * has been read. Characters that no rule accepts raise JSONPathParseException with a one-based
 * position.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.Utils.Xml
{
    internal class JSONPathLexer
    {
        private const char ESCAPE = '\\';
        private const string KEYWORD_AND = "and";
        private const string KEYWORD_TRUE = "true";
        private const string KEYWORD_FALSE = "false";
        private const string KEYWORD_NULL = "null";
        private readonly string _statement;
        /// <summary>
        /// Index of the next unread character. Only Next and the Lex methods set it, and it never
        /// moves backward.
        /// </summary>
        private int _position;

        /// <summary>
        /// A null statement makes the first Next call throw when it reads the statement's Length.
        /// </summary>
        public JSONPathLexer(string statement)
        {
            _statement = statement;
        }

        /// <summary>
        /// At the end of the statement this returns EoF with empty text and does not move, so later
        /// calls keep returning EoF. The Peek calls below look ahead from the token start, because
        /// _position still equals start here.
        /// </summary>
        public JSONPathToken Next()
        {
            while (_position < _statement.Length && IsWhitespace(_statement[_position]))
            {
                _position++;
            }

            int start = _position;

            if (_position >= _statement.Length)
            {
                return Token(JSONPathTokenType.EoF, string.Empty, start);
            }

            char value = _statement[_position];

            switch (value)
            {
                case '/':
                    _position++;
                    return Token(JSONPathTokenType.Separator, "/", start);
                case '.':
                    // A lone '.' is not a token: it falls out of the switch and is reported as an
                    // invalid character. Only '..' is accepted.
                    if (Peek(1) == '.')
                    {
                        _position += 2;
                        return Token(JSONPathTokenType.ParentPath, "..", start);
                    }
                    break;
                case '[':
                    _position++;
                    return Token(JSONPathTokenType.OpenPredicate, "[", start);
                case ']':
                    _position++;
                    return Token(JSONPathTokenType.ClosePredicate, "]", start);
                case '=':
                    _position++;
                    return Token(JSONPathTokenType.Equals, "=", start);
                // A '!' that is not followed by '=' also falls through and throws.
                case '!':
                    if (Peek(1) == '=')
                    {
                        _position += 2;
                        return Token(JSONPathTokenType.NotEquals, "!=", start);
                    }
                    break;
                case '"':
                    return LexQuoted(value, JSONPathTokenType.QuotedIdentifier, start);
                case '\'':
                    return LexQuoted(value, JSONPathTokenType.ApostropheIdentifier, start);
                default:
                    // A '-' always starts a number. LexDecimal throws at the '-' when no digit
                    // follows, as in '-x'.
                    if (value == '-' || char.IsDigit(value))
                    {
                        return LexDecimal(start);
                    }

                    if (IsIdentifierHead(value))
                    {
                        return LexName(start);
                    }
                    break;
            }

            throw InvalidCharacter(start);
        }

        /// <summary>
        /// Returns the number as a Float token with its raw text, even when it is a whole number.
        /// latestValidIndex marks the end of the longest valid prefix, so a trailing '.' or 'e'
        /// without digits is left for the next call. For example, '-12.5e+3x' yields '-12.5e+3' and
        /// leaves 'x' unread.
        /// </summary>
        private JSONPathToken LexDecimal(int start)
        {
            int index = start;
            int latestValidIndex = -1;

            if (_statement[index] == '-')
            {
                index++;
            }

            if (index >= _statement.Length || !char.IsDigit(_statement[index]))
            {
                throw InvalidCharacter(start);
            }

            // A leading zero takes only that one digit, so '012' lexes as '0' and then as a second
            // Float token '12'.
            if (_statement[index] == '0')
            {
                index++;
            }
            else
            {
                while (index < _statement.Length && char.IsDigit(_statement[index]))
                {
                    index++;
                }
            }

            latestValidIndex = index;

            // The fraction counts only with at least one digit after the dot. Otherwise index
            // stays on the dot, which also stops the exponent check below from matching, as in
            // '1.e5', which yields '1'.
            if (index < _statement.Length && _statement[index] == '.')
            {
                int fractionDigits = CountDigits(index + 1);
                if (fractionDigits > 0)
                {
                    index = index + 1 + fractionDigits;
                    latestValidIndex = index;
                }
            }

            // The exponent is taken only when at least one digit follows the optional sign. '2e+'
            // ends at '2' and leaves 'e+' unread.
            if (index < _statement.Length
                && (_statement[index] == 'e' || _statement[index] == 'E'))
            {
                int exponentPosition = index + 1;

                if (exponentPosition < _statement.Length
                    && (_statement[exponentPosition] == '+' || _statement[exponentPosition] == '-'))
                {
                    exponentPosition++;
                }

                int exponentDigits = CountDigits(exponentPosition);
                if (exponentDigits > 0)
                {
                    latestValidIndex = exponentPosition + exponentDigits;
                }
            }

            _position = latestValidIndex;
            return Token(JSONPathTokenType.Float, _statement.Substring(start, latestValidIndex - start), start);
        }

        /// <summary>
        /// Next has already checked the first character with IsIdentifierHead. Later characters
        /// follow IsNameChar, which admits '.', '-' and digits, so 'a.b-1' is one Name. A backslash
        /// and the printable character after it are kept together in the text, so an escaped '/' or
        /// ']' can sit inside a name.
        /// </summary>
        private JSONPathToken LexName(int start)
        {
            int position = start + 1;

            while (position < _statement.Length)
            {
                char value = _statement[position];

                if (value == ESCAPE)
                {
                    if (position + 1 < _statement.Length && IsLiteralChar(_statement[position + 1]))
                    {
                        position += 2;
                        continue;
                    }
                    // A backslash at the end, or one before a non-literal character, ends the
                    // name. The next Next call then throws on that backslash, because a backslash
                    // cannot start any token.
                    break;
                }

                if (!IsNameChar(value))
                {
                    break;
                }

                position++;
            }

            _position = position;
            string text = _statement.Substring(start, position - start);

            // Keywords match the whole name regardless of case, such as 'TRUE' or 'And', and the
            // token keeps the original spelling. A longer name such as 'andy', or one containing
            // an escape, stays a Name.
            if (string.Equals(text, KEYWORD_AND, StringComparison.OrdinalIgnoreCase))
            {
                return Token(JSONPathTokenType.And, text, start);
            }

            if (string.Equals(text, KEYWORD_TRUE, StringComparison.OrdinalIgnoreCase))
            {
                return Token(JSONPathTokenType.True, text, start);
            }

            if (string.Equals(text, KEYWORD_FALSE, StringComparison.OrdinalIgnoreCase))
            {
                return Token(JSONPathTokenType.False, text, start);
            }

            if (string.Equals(text, KEYWORD_NULL, StringComparison.OrdinalIgnoreCase))
            {
                return Token(JSONPathTokenType.Null, text, start);
            }

            return Token(JSONPathTokenType.Name, text, start);
        }

        /// <summary>
        /// Returns the literal with both quotes and any escapes still in the text. A backslash
        /// before a literal character skips both characters, so an escaped quote does not end the
        /// string. Control characters and code units 127–159 throw at their own position. Reaching
        /// the end without a closing quote throws an unterminated-quote error that gives the
        /// opening quote's one-based position.
        /// </summary>
        private JSONPathToken LexQuoted(char quote, JSONPathTokenType type, int start)
        {
            int position = start + 1;

            while (position < _statement.Length)
            {
                char value = _statement[position];

                if (value == quote)
                {
                    position++;
                    _position = position;
                    return Token(type, _statement.Substring(start, position - start), start);
                }

                // A trailing backslash, or one before a non-literal character, is read as an
                // ordinary character. In the second case the next loop step throws on the
                // character after it.
                if (value == ESCAPE && position + 1 < _statement.Length && IsLiteralChar(_statement[position + 1]))
                {
                    position += 2;
                    continue;
                }

                if (!IsLiteralChar(value))
                {
                    throw InvalidCharacter(position);
                }

                position++;
            }

            throw new JSONPathParseException(string.Format(XmlRsrc.JPATH_UNTERMINATED_QUOTE, start + 1, quote));
        }

        /// <summary>
        /// Returns 0 when position is at or past the end, and never moves _position.
        /// </summary>
        private int CountDigits(int position)
        {
            int count = 0;

            while (position + count < _statement.Length && char.IsDigit(_statement[position + count]))
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Reads relative to _position and returns '\0' past the end; '\0' matches none of the
        /// characters Next compares it with.
        /// </summary>
        private char Peek(int offset)
        {
            int position = _position + offset;
            return position < _statement.Length ? _statement[position] : '\0';
        }

        private static JSONPathToken Token(JSONPathTokenType type, string text, int position)
        {
            return new JSONPathToken
            {
                Type = type,
                Text = text,
                Position = position
            };
        }

        /// <summary>
        /// position must index a character inside the statement; the message reports it one-based.
        /// </summary>
        private JSONPathParseException InvalidCharacter(int position)
        {
            return new JSONPathParseException(
                string.Format(XmlRsrc.JPATH_INVALID_CHARACTER, _statement[position], position + 1));
        }

        private static bool IsWhitespace(char value)
        {
            return value == ' ' || value == '\t' || value == '\r' || value == '\n';
        }

        private static bool IsIdentifierHead(char value)
        {
            // Every code unit from 160 upward passes, including each half of a surrogate pair, so
            // characters outside the Basic Multilingual Plane are accepted one code unit at a
            // time.
            return char.IsLetter(value) || value == '_' || value >= 160;
        }

        /// <summary>
        /// Accepts every code unit from 160 upward and all printable ASCII except space and the
        /// eight characters listed below, which start or end other tokens or escapes. Control
        /// characters and code units 127–159 end a name.
        /// </summary>
        private static bool IsNameChar(char value)
        {
            if (value >= 160)
            {
                return true;
            }

            if (value <= ' ' || value > '~')
            {
                return false;
            }

            switch (value)
            {
                case '"':
                case ESCAPE:
                case '/':
                case '\'':
                case '[':
                case ']':
                case '!':
                case '=':
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Printable ASCII including space, or any code unit from 160 up. It is used for quoted
        /// content and for the character after a backslash.
        /// </summary>
        private static bool IsLiteralChar(char value)
        {
            return (value >= ' ' && value <= '~') || value >= 160;
        }
    }
}

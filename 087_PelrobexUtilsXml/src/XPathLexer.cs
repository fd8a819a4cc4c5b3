/*
 * Splits an XPath statement into tokens for a small supported subset: separators, namespace
 * prefixes, attributes, predicates, '=', apostrophe literals and names. Other XPath syntax it
 * recognizes becomes an Unsupported token that carries its text instead of an error, so the caller
 * can report the construct. This covers '//', comparison and arithmetic operators, numbers,
 * double-quoted literals and operator words. Each Next call advances the shared _position cursor
 * past one token. Characters outside every rule throw XPathParseException with a one-based
 * position.
 */
using Pelrobex.Resources;

namespace Pelrobex.Utils.Xml
{
    internal class XPathLexer
    {
        private readonly string _statement;
        private int _position;

        public XPathLexer(string statement)
        {
            _statement = statement;
        }

        /// <summary>
        /// At the end this returns EoF with empty text and leaves _position unchanged, so later
        /// calls return EoF again.
        /// </summary>
        public XPathToken Next()
        {
            while (_position < _statement.Length && IsWhitespace(_statement[_position]))
            {
                _position++;
            }

            int start = _position;

            if (_position >= _statement.Length)
            {
                return Token(XPathTokenType.EoF, string.Empty, start);
            }

            char value = _statement[_position];

            switch (value)
            {
                case '/':
                    // '//' is returned as a single Unsupported token rather than as two
                    // separators.
                    if (Peek(1) == '/')
                    {
                        return Unsupported("//", start);
                    }
                    _position++;
                    return Token(XPathTokenType.Separator, "/", start);
                case ':':
                    _position++;
                    return Token(XPathTokenType.NamespacePrefixSeparator, ":", start);
                case '@':
                    _position++;
                    return Token(XPathTokenType.Attribute, "@", start);
                case '[':
                    _position++;
                    return Token(XPathTokenType.OpenPredicate, "[", start);
                case ']':
                    _position++;
                    return Token(XPathTokenType.ClosePredicate, "]", start);
                case '=':
                    _position++;
                    return Token(XPathTokenType.EqualsComparison, "=", start);
                case '\'':
                    return LexAposLiteral(start);
                case '"':
                    return LexQuotLiteral(start);
                // '!=' is recognized but unsupported, while a lone '!' throws.
                case '!':
                    if (Peek(1) == '=')
                    {
                        return Unsupported("!=", start);
                    }
                    throw InvalidCharacter(start);
                case '<':
                    // Unsupported advances _position by the text length, so '<=' consumes two
                    // characters and '<' one.
                    return Unsupported(Peek(1) == '=' ? "<=" : "<", start);
                case '>':
                    return Unsupported(Peek(1) == '=' ? ">=" : ">", start);
                case '(':
                case ')':
                case '*':
                case '+':
                case '-':
                case '|':
                    return Unsupported(value.ToString(), start);
                // A dot starts a number only when a digit follows, as in '.5'. Both '..' and a
                // lone '.' are unsupported.
                case '.':
                    if (Peek(1) == '.')
                    {
                        return Unsupported("..", start);
                    }
                    if (char.IsDigit(Peek(1)))
                    {
                        return LexNumber(start);
                    }
                    return Unsupported(".", start);
                default:
                    if (char.IsDigit(value))
                    {
                        return LexNumber(start);
                    }

                    if (IsNameStartChar(value))
                    {
                        return LexNCName(start);
                    }
                    throw InvalidCharacter(start);
            }
        }

        /// <summary>
        /// '-', '.' and digits may follow the first character, so 'a-b.c' is one token. ':' stops a
        /// name, so 'ns:item' lexes as name, ':', name.
        /// </summary>
        private XPathToken LexNCName(int start)
        {
            int end = start + 1;

            while (end < _statement.Length && IsNameChar(_statement[end]))
            {
                end++;
            }

            _position = end;
            string text = _statement.Substring(start, end - start);

            // The comparison is case-sensitive: 'or', 'and', 'div' and 'mod' become Unsupported,
            // while 'AND' stays an NCName.
            if (text == "or" || text == "and" || text == "div" || text == "mod")
            {
                return Token(XPathTokenType.Unsupported, text, start);
            }

            return Token(XPathTokenType.NCName, text, start);
        }

        /// <summary>
        /// Takes everything up to the next apostrophe with no escape handling, so the literal
        /// cannot contain an apostrophe. The token text includes both delimiters.
        /// </summary>
        private XPathToken LexAposLiteral(int start)
        {
            int end = start + 1;

            while (end < _statement.Length)
            {
                char value = _statement[end];

                if (value == '\'')
                {
                    end++;
                    _position = end;
                    return Token(XPathTokenType.AposLiteral, _statement.Substring(start, end - start), start);
                }

                end++;
            }

            throw new XPathParseException(string.Format(XmlRsrc.XPATH_UNTERMINATED_LITERAL, start + 1, '\''));
        }

        /// <summary>
        /// Scans a double-quoted literal the same way so that it is consumed whole, but returns it
        /// as Unsupported.
        /// </summary>
        private XPathToken LexQuotLiteral(int start)
        {
            int end = start + 1;

            while (end < _statement.Length)
            {
                char value = _statement[end];

                if (value == '"')
                {
                    end++;
                    _position = end;
                    return Token(XPathTokenType.Unsupported, _statement.Substring(start, end - start), start);
                }

                end++;
            }

            throw new XPathParseException(string.Format(XmlRsrc.XPATH_UNTERMINATED_LITERAL, start + 1, '"'));
        }

        /// <summary>
        /// Consumes digits and dots greedily, so '1.2.3' is one token. It then takes an exponent
        /// only when digits follow the optional sign, so '3e' ends at '3' and leaves 'e' to be read
        /// as a name. The result is always Unsupported.
        /// </summary>
        private XPathToken LexNumber(int start)
        {
            int position = start;

            while (position < _statement.Length
                   && (char.IsDigit(_statement[position]) || _statement[position] == '.'))
            {
                position++;
            }

            if (position < _statement.Length && (_statement[position] == 'e' || _statement[position] == 'E'))
            {
                int exponent = position + 1;
                if (exponent < _statement.Length
                    && (_statement[exponent] == '+' || _statement[exponent] == '-'))
                {
                    exponent++;
                }

                int digits = 0;
                while (exponent + digits < _statement.Length && char.IsDigit(_statement[exponent + digits]))
                {
                    digits++;
                }

                if (digits > 0)
                {
                    position = exponent + digits;
                }
            }

            _position = position;
            return Token(XPathTokenType.Unsupported, _statement.Substring(start, position - start), start);
        }

        /// <summary>
        /// text must be the exact characters at start, because the cursor moves by its length.
        /// </summary>
        private XPathToken Unsupported(string text, int start)
        {
            _position = start + text.Length;
            return Token(XPathTokenType.Unsupported, text, start);
        }

        /// <summary>
        /// Reads relative to _position and returns '\0' past the end, which matches none of the
        /// compared characters.
        /// </summary>
        private char Peek(int offset)
        {
            int position = _position + offset;
            return position < _statement.Length ? _statement[position] : '\0';
        }

        private static XPathToken Token(XPathTokenType type, string text, int position)
        {
            return new XPathToken
            {
                Type = type,
                Text = text,
                Position = position
            };
        }

        /// <summary>
        /// position must be inside the statement; it is reported one-based.
        /// </summary>
        private XPathParseException InvalidCharacter(int position)
        {
            return new XPathParseException(string.Format(XmlRsrc.XPATH_INVALID_CHARACTER, _statement[position],
                position + 1));
        }

        private static bool IsWhitespace(char value)
        {
            return value == ' ' || value == '\t' || value == '\r' || value == '\n';
        }

        /// <summary>
        /// Letters, '_' and any code unit from 192 upward can begin a name.
        /// </summary>
        private static bool IsNameStartChar(char value)
        {
            return char.IsLetter(value) || value == '_' || value >= 192;
        }

        /// <summary>
        /// Later positions in a name also allow digits, '-', '.', code unit 183 and the range
        /// 768–879.
        /// </summary>
        private static bool IsNameChar(char value)
        {
            return IsNameStartChar(value)
                   || char.IsDigit(value)
                   || value == '-'
                   || value == '.'
                   || value == 183
                   || (value >= 768 && value <= 879);
        }
    }
}

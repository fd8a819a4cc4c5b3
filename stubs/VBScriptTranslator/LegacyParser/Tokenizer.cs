// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// reads VBScript source into tokens (comments dropped, line continuations joined).
using System;
using System.Collections.Generic;
using System.Globalization;
using VBScriptTranslator.LegacyParser.Exceptions;
using VBScriptTranslator.LegacyParser.Tokens.Basic;

namespace VBScriptTranslator.LegacyParser
{
    internal class Tokenizer
    {
        private readonly string _source;
        private int _position;
        private int _line;
        private int _lineStart;

        private Tokenizer(string source)
        {
            _source = source ?? string.Empty;
        }

        public static List<Token> Tokenize(string source)
        {
            return new Tokenizer(source).Read();
        }

        private int Column
        {
            get { return _position - _lineStart; }
        }

        private char Current
        {
            get { return _position < _source.Length ? _source[_position] : '\0'; }
        }

        private char Ahead(int offset)
        {
            return _position + offset < _source.Length ? _source[_position + offset] : '\0';
        }

        private List<Token> Read()
        {
            var tokens = new List<Token>();
            bool whitespace = true;
            while (_position < _source.Length)
            {
                char c = Current;
                if (c == ' ' || c == '\t' || c == '\f' || c == '\v' || c == '\u00A0')
                {
                    _position++;
                    whitespace = true;
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    tokens.Add(new EndOfStatementToken(true, _line, Column));
                    NewLine();
                    whitespace = true;
                    continue;
                }
                if (c == '\'' || (IsRem() && AtStatementStart(tokens)))
                {
                    while (_position < _source.Length && Current != '\r' && Current != '\n')
                        _position++;
                    continue;
                }
                if (c == '_' && IsContinuation())
                {
                    whitespace = true;
                    continue;
                }

                Token token = ReadToken(c);
                token.AfterWhitespace = whitespace;
                tokens.Add(token);
                whitespace = false;
            }
            tokens.Add(new EndOfStatementToken(true, _line, Column));
            return tokens;
        }

        private Token ReadToken(char c)
        {
            int line = _line, column = Column;
            if (c == ':')
            {
                _position++;
                return new EndOfStatementToken(false, line, column);
            }
            if (c == '"')
                return ReadString(line, column);
            if (c == '#')
                return ReadDate(line, column);
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(Ahead(1))))
                return ReadNumber(line, column);
            if (c == '&' && (Ahead(1) == 'H' || Ahead(1) == 'h' || Ahead(1) == 'O' || Ahead(1) == 'o')
                && Uri.IsHexDigit(Ahead(2)))
                return ReadRadixNumber(line, column);
            if (char.IsLetter(c))
            {
                int start = _position;
                while (char.IsLetterOrDigit(Current) || Current == '_')
                    _position++;
                string word = _source.Substring(start, _position - start);
                if (KeyWordToken.IsKeyWord(word))
                    return new KeyWordToken(word, line, column);
                return new NameToken(word, line, column);
            }
            if (c == '[')
            {
                int end = _source.IndexOf(']', _position);
                int lineEnd = _source.IndexOfAny(new[] { '\r', '\n' }, _position);
                if (end < 0 || (lineEnd >= 0 && lineEnd < end) || end == _position + 1)
                    throw new VBScriptTranslationException("Expected ']'", line, column);
                string name = _source.Substring(_position, end - _position + 1);
                _position = end + 1;
                return new NameToken(name, line, column);
            }
            string two = _position + 1 < _source.Length ? _source.Substring(_position, 2) : string.Empty;
            if (two == "<>" || two == "<=" || two == ">=")
            {
                _position += 2;
                return new OperatorToken(two, line, column);
            }
            if ("+-*/\\^&=<>(),.".IndexOf(c) >= 0)
            {
                _position++;
                return new OperatorToken(c.ToString(), line, column);
            }
            throw new VBScriptTranslationException("Invalid character", line, column);
        }

        private Token ReadString(int line, int column)
        {
            var value = new System.Text.StringBuilder();
            _position++;
            while (true)
            {
                if (_position >= _source.Length || Current == '\r' || Current == '\n')
                    throw new VBScriptTranslationException("Unterminated string constant", line, column);
                if (Current == '"')
                {
                    if (Ahead(1) != '"')
                    {
                        _position++;
                        return new StringToken(value.ToString(), line, column);
                    }
                    _position++;
                }
                value.Append(Current);
                _position++;
            }
        }

        private Token ReadDate(int line, int column)
        {
            int end = _source.IndexOf('#', _position + 1);
            int lineEnd = _source.IndexOfAny(new[] { '\r', '\n' }, _position);
            if (end < 0 || (lineEnd >= 0 && lineEnd < end))
                throw new VBScriptTranslationException("Syntax error", line, column);
            string text = _source.Substring(_position + 1, end - _position - 1);
            _position = end + 1;
            // Date literals are read the same everywhere: month/day/year, as in the US.
            if (!DateTime.TryParse(text, CultureInfo.InvariantCulture,
                    DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out DateTime value))
                throw new VBScriptTranslationException("Syntax error", line, column);
            if (value.Date == DateTime.MinValue.Date)
                value = new DateTime(1899, 12, 30) + value.TimeOfDay;
            return new DateLiteralToken(text, value, line, column);
        }

        private Token ReadNumber(int line, int column)
        {
            int start = _position;
            while (char.IsDigit(Current))
                _position++;
            bool isDouble = false;
            if (Current == '.' && char.IsDigit(Ahead(1)))
            {
                isDouble = true;
                _position++;
                while (char.IsDigit(Current))
                    _position++;
            }
            if ((Current == 'E' || Current == 'e')
                && (char.IsDigit(Ahead(1)) || ((Ahead(1) == '+' || Ahead(1) == '-') && char.IsDigit(Ahead(2)))))
            {
                isDouble = true;
                _position += 2;
                while (char.IsDigit(Current))
                    _position++;
            }
            string text = _source.Substring(start, _position - start);
            if (char.IsLetter(Current))
                throw new VBScriptTranslationException("Expected end of statement", _line, Column);
            double number = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            object value = number;
            if (!isDouble && number <= short.MaxValue)
                value = (short)number;
            else if (!isDouble && number <= int.MaxValue)
                value = (int)number;
            return new NumericValueToken(text, value, line, column);
        }

        private Token ReadRadixNumber(int line, int column)
        {
            int start = _position;
            int radix = Ahead(1) == 'H' || Ahead(1) == 'h' ? 16 : 8;
            _position += 2;
            int digitsStart = _position;
            while (Uri.IsHexDigit(Current))
                _position++;
            string digits = _source.Substring(digitsStart, _position - digitsStart);
            bool longSuffix = Current == '&';
            if (longSuffix)
                _position++;
            long number;
            try
            {
                number = Convert.ToInt64(digits, radix);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                throw new VBScriptTranslationException("Syntax error", line, column);
            }
            // As in VBScript, &HFFFF is the Integer -1 and &HFFFFFFFF the Long -1.
            object value;
            if (!longSuffix && number <= ushort.MaxValue)
                value = unchecked((short)number);
            else if (number <= uint.MaxValue)
                value = unchecked((int)number);
            else
                throw new VBScriptTranslationException("Overflow", line, column);
            return new NumericValueToken(_source.Substring(start, _position - start), value, line, column);
        }

        private bool IsRem()
        {
            return string.Compare(_source, _position, "Rem", 0, 3, StringComparison.OrdinalIgnoreCase) == 0
                   && !char.IsLetterOrDigit(Ahead(3)) && Ahead(3) != '_';
        }

        private static bool AtStatementStart(List<Token> tokens)
        {
            return tokens.Count == 0 || tokens[tokens.Count - 1] is EndOfStatementToken;
        }

        /// <summary>
        /// An underscore with nothing after it on the line but white space joins the next line.
        /// </summary>
        private bool IsContinuation()
        {
            int i = _position + 1;
            while (i < _source.Length && (_source[i] == ' ' || _source[i] == '\t'))
                i++;
            if (i < _source.Length && _source[i] != '\r' && _source[i] != '\n')
                return false;
            _position = i;
            if (_position < _source.Length)
                NewLine();
            return true;
        }

        private void NewLine()
        {
            if (Current == '\r' && Ahead(1) == '\n')
                _position++;
            _position++;
            _line++;
            _lineStart = _position;
        }
    }
}

// Stand-in for the grammar-table parser engine: one parse of a text against the tables CGTReader
// built. Tokens are read as the parser needs them; each one (the end of the input included, skipped
// Whitespace and Comment not) is reported through OnTokenRead before the parser acts on it. Text
// that no terminal matches raises OnTokenError, a token the grammar does not allow there raises
// OnParseError, and either ends the parse, as does a handler that clears Continue. A handler may
// also throw, which ends the parse with that exception.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelrobex.Scripting.Parse.Model;

namespace Pelrobex.Scripting.Parse.Parser
{
    public class LALRParser
    {
        public delegate void TokenReadHandler(LALRParser parser, TokenReadEventArgs args);
        public delegate void TokenErrorHandler(LALRParser parser, TokenErrorEventArgs args);
        public delegate void ParseErrorHandler(LALRParser parser, ParseErrorEventArgs args);
        public delegate void AcceptHandler(LALRParser parser, AcceptEventArgs args);

        public event TokenReadHandler OnTokenRead;
        public event TokenErrorHandler OnTokenError;
        public event ParseErrorHandler OnParseError;
        public event AcceptHandler OnAccept;

        private readonly ParseTables _tables;
        private string _input;
        private int _position;
        private int _line;
        private int _column;

        internal LALRParser(ParseTables tables)
        {
            _tables = tables;
        }

        /// <summary>
        /// When true, a reduction by a rule whose right-hand side is one nonterminal keeps that
        /// nonterminal's token instead of wrapping it in a new one.
        /// </summary>
        public bool TrimReductions { get; set; }

        public void Parse(string input)
        {
            _input = input ?? string.Empty;
            _position = 0;
            _line = 0;
            _column = 0;

            var states = new Stack<int>();
            var tokens = new Stack<Token>();
            states.Push(0);
            TerminalToken lookahead = null;

            while (true)
            {
                if (lookahead == null)
                {
                    lookahead = ReadToken();
                    if (lookahead.Symbol == _tables.Error)
                    {
                        OnTokenError?.Invoke(this, new TokenErrorEventArgs(lookahead));
                        return;
                    }

                    var read = new TokenReadEventArgs(lookahead);
                    OnTokenRead?.Invoke(this, read);
                    if (!read.Continue) return;
                }

                int action = _tables.Actions[states.Peek()][lookahead.Symbol.Id];
                if (action == ParseTables.Accept)
                {
                    OnAccept?.Invoke(this, new AcceptEventArgs(tokens.Peek()));
                    return;
                }

                if (action > 0)
                {
                    states.Push(action - 1);
                    tokens.Push(lookahead);
                    lookahead = null;
                }
                else if (action < 0)
                {
                    Rule rule = _tables.Rules[-action - 1];
                    var children = new Token[rule.Body.Length];
                    for (int i = children.Length - 1; i >= 0; i--)
                    {
                        states.Pop();
                        children[i] = tokens.Pop();
                    }

                    bool trim = TrimReductions && children.Length == 1 && !rule.Body[0].IsTerminal;
                    tokens.Push(trim ? children[0] : new NonterminalToken(rule.Head, children));
                    states.Push(_tables.Gotos[states.Peek()][rule.Head.Id]);
                }
                else
                {
                    var expected = new List<Symbol>();
                    for (int t = 0; t < _tables.TerminalCount; t++)
                    {
                        if (_tables.Actions[states.Peek()][t] != 0) expected.Add(_tables.Symbols[t]);
                    }
                    OnParseError?.Invoke(this, new ParseErrorEventArgs(lookahead, expected.ToArray()));
                    return;
                }
            }
        }

        /// <summary>
        /// The next token that is not noise: the longest match of any terminal, a literal before a
        /// named terminal of the same length, then the lower id; EOF at the end, and one character
        /// of the Error symbol where nothing matches.
        /// </summary>
        private TerminalToken ReadToken()
        {
            while (true)
            {
                var location = new Location(_position, _line, _column);
                if (_position >= _input.Length) return new TerminalToken(_tables.Eof, string.Empty, location);

                TerminalDefinition best = null;
                int bestLength = 0;
                foreach (TerminalDefinition terminal in _tables.Terminals)
                {
                    if (terminal.Pattern == null) continue;
                    Match match = terminal.Pattern.Match(_input, _position);
                    if (!match.Success || match.Length == 0) continue;
                    if (match.Length > bestLength || (match.Length == bestLength && terminal.Literal && !best.Literal))
                    {
                        best = terminal;
                        bestLength = match.Length;
                    }
                }

                Symbol symbol = best != null ? best.Symbol : _tables.Error;
                string text = _input.Substring(_position, best != null ? bestLength : 1);
                Advance(text);
                if (best == null || !best.Noise) return new TerminalToken(symbol, text, location);
            }
        }

        private void Advance(string text)
        {
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    _line++;
                    _column = 0;
                }
                else _column++;
            }
            _position += text.Length;
        }
    }
}

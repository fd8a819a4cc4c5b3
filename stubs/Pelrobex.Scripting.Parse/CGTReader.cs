// Stand-in for the grammar-table parser engine: reads a grammar file and builds from it, once, the
// tokenizer and LALR(1) tables that every parser it creates shares.
//
// The grammar file is plain text (UTF-8):
//   ! comment                        a line starting with '!' is a comment
//   "Case Sensitive" = False         optional; literal terminals then match in any case (default True)
//   [Terminals]                      one terminal a line: its id, then
//     0  EOF                           the end of the input (required)
//     1  Error                         the symbol of text no terminal matches (required)
//     2  Whitespace ~ [ \t]+           a named terminal and the regular expression it matches
//     9  '/'                           a literal terminal, named by its text (between the first
//                                      and the last apostrophe)
//   [Rules]                          the first rule's head is the start symbol
//     <Path> ::= <Step> | '/' <Step>   nonterminals in angle brackets, literals in apostrophes,
//            | <Path> '/' <Step>       named terminals bare; a line starting with '|' adds an
//            |                         alternative, and an empty one derives nothing
// Terminal ids run from 0 without gaps; the nonterminals take the next ids in the order their rules
// first appear. Terminals named Whitespace or Comment are read and skipped. The tokenizer takes the
// longest match; on equal length a literal beats a named terminal, then the lower id wins.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Pelrobex.Scripting.Parse.Model;
using Pelrobex.Scripting.Parse.Parser.Exception;

namespace Pelrobex.Scripting.Parse.Parser
{
    public class CGTReader
    {
        private readonly ParseTables _tables;

        public CGTReader(Stream stream)
        {
            if (stream == null) throw new GrammarException("The grammar file was not found.");

            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                _tables = Read(reader.ReadToEnd());
            }
        }

        public LALRParser CreateNewParser()
        {
            return new LALRParser(_tables);
        }

        private static ParseTables Read(string text)
        {
            bool caseSensitive = true;
            string section = null;
            var terminals = new SortedDictionary<int, TerminalDefinition>();
            var heads = new List<string>();
            var bodies = new List<string[]>();
            string head = null;

            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == '!') continue;

                if (line[0] == '[')
                {
                    section = line;
                }
                else if (section == null)
                {
                    Match parameter = Regex.Match(line, "^\"([^\"]+)\"\\s*=\\s*(\\S+)$");
                    if (!parameter.Success) throw new GrammarException("Unreadable grammar line: " + line);
                    if (parameter.Groups[1].Value == "Case Sensitive") caseSensitive = !parameter.Groups[2].Value.Equals("False", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (section == "[Terminals]")
                {
                    TerminalDefinition terminal = ReadTerminal(line, caseSensitive);
                    if (terminals.ContainsKey(terminal.Symbol.Id)) throw new GrammarException("Terminal id used twice: " + line);
                    terminals.Add(terminal.Symbol.Id, terminal);
                }
                else if (section == "[Rules]")
                {
                    string body = line;
                    if (line[0] == '|')
                    {
                        if (head == null) throw new GrammarException("Alternative without a rule: " + line);
                        body = line.Substring(1);
                    }
                    else
                    {
                        int arrow = line.IndexOf("::=");
                        if (arrow < 0) throw new GrammarException("Unreadable rule: " + line);
                        head = line.Substring(0, arrow).Trim();
                        body = line.Substring(arrow + 3);
                    }

                    // One line may hold several alternatives; a '|' that stands alone separates them.
                    var symbols = new List<string>();
                    foreach (string word in body.Split(new[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (word == "|")
                        {
                            heads.Add(head);
                            bodies.Add(symbols.ToArray());
                            symbols.Clear();
                        }
                        else symbols.Add(word);
                    }
                    heads.Add(head);
                    bodies.Add(symbols.ToArray());
                }
                else throw new GrammarException("Unknown grammar section: " + section);
            }

            return Build(terminals, heads, bodies);
        }

        private static TerminalDefinition ReadTerminal(string line, bool caseSensitive)
        {
            Match match = Regex.Match(line, "^(\\d+)\\s+(.+)$");
            if (!match.Success) throw new GrammarException("Unreadable terminal: " + line);

            int id = int.Parse(match.Groups[1].Value);
            string spec = match.Groups[2].Value.Trim();
            RegexOptions options = RegexOptions.CultureInvariant | (caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);

            if (spec[0] == '\'')
            {
                int last = spec.LastIndexOf('\'');
                if (last < 2) throw new GrammarException("Empty literal terminal: " + line);
                string literal = spec.Substring(1, last - 1);
                return new TerminalDefinition(new Symbol(id, literal, true), new Regex("\\G" + Regex.Escape(literal), options), true);
            }

            int tilde = spec.IndexOf('~');
            if (tilde < 0) return new TerminalDefinition(new Symbol(id, spec, true), null, false);

            string name = spec.Substring(0, tilde).Trim();
            return new TerminalDefinition(new Symbol(id, name, true), new Regex("\\G(?:" + spec.Substring(tilde + 1).Trim() + ")", options), false);
        }

        private static ParseTables Build(SortedDictionary<int, TerminalDefinition> terminals, List<string> heads, List<string[]> bodies)
        {
            var symbols = new List<Symbol>();
            var byName = new Dictionary<string, Symbol>();

            foreach (TerminalDefinition terminal in terminals.Values)
            {
                if (terminal.Symbol.Id != symbols.Count) throw new GrammarException("Terminal ids must run from 0 without gaps; missing " + symbols.Count);
                symbols.Add(terminal.Symbol);
                byName[terminal.Literal ? "'" + terminal.Symbol.Name + "'" : terminal.Symbol.Name] = terminal.Symbol;
            }

            if (!byName.ContainsKey("EOF") || !byName.ContainsKey("Error")) throw new GrammarException("The grammar must define the terminals EOF and Error.");
            if (heads.Count == 0) throw new GrammarException("The grammar has no rules.");

            int terminalCount = symbols.Count;
            foreach (string head in heads)
            {
                if (!head.StartsWith("<") || !head.EndsWith(">")) throw new GrammarException("A rule's head must be a nonterminal: " + head);
                if (byName.ContainsKey(head)) continue;

                var nonterminal = new Symbol(symbols.Count, head.Substring(1, head.Length - 2), false);
                symbols.Add(nonterminal);
                byName.Add(head, nonterminal);
            }

            var rules = new Rule[heads.Count];
            for (int i = 0; i < rules.Length; i++)
            {
                var body = new Symbol[bodies[i].Length];
                for (int j = 0; j < body.Length; j++)
                {
                    if (!byName.TryGetValue(bodies[i][j], out body[j])) throw new GrammarException("Undefined symbol " + bodies[i][j] + " in a rule of " + heads[i]);
                }
                rules[i] = new Rule(byName[heads[i]], body);
            }

            var definitions = new TerminalDefinition[terminalCount];
            terminals.Values.CopyTo(definitions, 0);

            return LALRTableBuilder.Build(symbols.ToArray(), terminalCount, definitions, rules, byName["EOF"], byName["Error"]);
        }
    }

    internal class TerminalDefinition
    {
        public TerminalDefinition(Symbol symbol, Regex pattern, bool literal)
        {
            Symbol = symbol;
            Pattern = pattern;
            Literal = literal;
            Noise = !literal && (symbol.Name == "Whitespace" || symbol.Name == "Comment");
        }

        public Symbol Symbol { get; }

        /// <summary>
        /// Anchored at the match start (\G); null for EOF and Error.
        /// </summary>
        public Regex Pattern { get; }

        public bool Literal { get; }

        public bool Noise { get; }
    }

    internal class Rule
    {
        public Rule(Symbol head, Symbol[] body)
        {
            Head = head;
            Body = body;
        }

        public Symbol Head { get; }

        public Symbol[] Body { get; }
    }
}

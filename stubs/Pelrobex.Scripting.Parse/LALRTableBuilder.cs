// Stand-in for the grammar-table parser engine: builds the LALR(1) tables of a grammar. The LR(0)
// states come first; their lookaheads are then spread from the start item along the transitions
// until nothing changes, and a conflict in the result makes the grammar unusable.
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Scripting.Parse.Model;
using Pelrobex.Scripting.Parse.Parser.Exception;

namespace Pelrobex.Scripting.Parse.Parser
{
    internal class ParseTables
    {
        public const int Accept = int.MaxValue;

        public Symbol[] Symbols;
        public int TerminalCount;
        public TerminalDefinition[] Terminals;
        public Rule[] Rules;
        public Symbol Eof;
        public Symbol Error;

        /// <summary>
        /// Per state and terminal id: 0 error, n &gt; 0 shift to state n - 1, n &lt; 0 reduce by
        /// rule -n - 1, or Accept.
        /// </summary>
        public int[][] Actions;

        /// <summary>
        /// Per state and symbol id: the state after a reduction to that nonterminal, -1 if none.
        /// </summary>
        public int[][] Gotos;
    }

    internal static class LALRTableBuilder
    {
        private static int Item(int rule, int dot) => (rule << 16) | dot;
        private static int RuleOf(int item) => item >> 16;
        private static int DotOf(int item) => item & 0xFFFF;

        public static ParseTables Build(Symbol[] symbols, int terminalCount, TerminalDefinition[] terminals, Rule[] rules, Symbol eof, Symbol error)
        {
            // The added rule <S'> ::= <start> (last, head id symbols.Length) is accepted on EOF.
            int count = symbols.Length + 1;
            int start = rules.Length;
            int[] head = new int[rules.Length + 1];
            int[][] body = new int[rules.Length + 1][];
            for (int r = 0; r < rules.Length; r++)
            {
                head[r] = rules[r].Head.Id;
                body[r] = rules[r].Body.Select(s => s.Id).ToArray();
            }
            head[start] = symbols.Length;
            body[start] = new[] { rules[0].Head.Id };

            var rulesOf = new List<int>[count];
            for (int s = 0; s < count; s++) rulesOf[s] = new List<int>();
            for (int r = 0; r < head.Length; r++) rulesOf[head[r]].Add(r);
            for (int s = terminalCount; s < symbols.Length; s++)
            {
                if (rulesOf[s].Count == 0) throw new GrammarException("No rule defines <" + symbols[s].Name + ">");
            }

            // Nullable and FIRST (terminals only) of each symbol.
            var nullable = new bool[count];
            var first = new HashSet<int>[count];
            for (int s = 0; s < count; s++) first[s] = s < terminalCount ? new HashSet<int> { s } : new HashSet<int>();
            for (bool changed = true; changed;)
            {
                changed = false;
                for (int r = 0; r < head.Length; r++)
                {
                    bool allNullable = true;
                    foreach (int s in body[r])
                    {
                        if (s != head[r]) foreach (int t in first[s]) changed |= first[head[r]].Add(t);
                        if (!nullable[s]) { allNullable = false; break; }
                    }
                    if (allNullable && !nullable[head[r]]) nullable[head[r]] = changed = true;
                }
            }

            // LR(0) states, each known by its kernel.
            var kernels = new List<int[]>();
            var transitions = new List<SortedDictionary<int, int>>();
            var stateByKernel = new Dictionary<string, int>();
            kernels.Add(new[] { Item(start, 0) });
            stateByKernel.Add(Item(start, 0).ToString(), 0);
            for (int state = 0; state < kernels.Count; state++)
            {
                var groups = new SortedDictionary<int, SortedSet<int>>();
                foreach (int item in Closure0(kernels[state], body, rulesOf, terminalCount))
                {
                    int[] rhs = body[RuleOf(item)];
                    if (DotOf(item) == rhs.Length) continue;
                    int next = rhs[DotOf(item)];
                    if (!groups.TryGetValue(next, out SortedSet<int> kernel)) groups.Add(next, kernel = new SortedSet<int>());
                    kernel.Add(item + 1);
                }

                var moves = new SortedDictionary<int, int>();
                foreach (KeyValuePair<int, SortedSet<int>> group in groups)
                {
                    string key = string.Join(",", group.Value);
                    if (!stateByKernel.TryGetValue(key, out int target))
                    {
                        target = kernels.Count;
                        kernels.Add(group.Value.ToArray());
                        stateByKernel.Add(key, target);
                    }
                    moves.Add(group.Key, target);
                }
                transitions.Add(moves);
            }

            // Lookaheads of the kernel items, spread along the transitions.
            var lookaheads = new Dictionary<int, HashSet<int>>[kernels.Count];
            for (int state = 0; state < kernels.Count; state++) lookaheads[state] = kernels[state].ToDictionary(i => i, i => new HashSet<int>());
            lookaheads[0][Item(start, 0)].Add(eof.Id);
            for (bool changed = true; changed;)
            {
                changed = false;
                for (int state = 0; state < kernels.Count; state++)
                {
                    foreach (KeyValuePair<int, HashSet<int>> entry in Closure1(lookaheads[state], body, rulesOf, terminalCount, nullable, first))
                    {
                        int[] rhs = body[RuleOf(entry.Key)];
                        if (DotOf(entry.Key) == rhs.Length) continue;
                        int target = transitions[state][rhs[DotOf(entry.Key)]];
                        foreach (int t in entry.Value) changed |= lookaheads[target][entry.Key + 1].Add(t);
                    }
                }
            }

            // The tables.
            var conflicts = new List<string>();
            var actions = new int[kernels.Count][];
            var gotos = new int[kernels.Count][];
            for (int state = 0; state < kernels.Count; state++)
            {
                actions[state] = new int[terminalCount];
                gotos[state] = Enumerable.Repeat(-1, symbols.Length).ToArray();
                foreach (KeyValuePair<int, int> move in transitions[state])
                {
                    if (move.Key < terminalCount) actions[state][move.Key] = move.Value + 1;
                    else gotos[state][move.Key] = move.Value;
                }

                foreach (KeyValuePair<int, HashSet<int>> entry in Closure1(lookaheads[state], body, rulesOf, terminalCount, nullable, first))
                {
                    int rule = RuleOf(entry.Key);
                    if (DotOf(entry.Key) != body[rule].Length) continue;

                    foreach (int t in entry.Value)
                    {
                        int action = rule == start ? ParseTables.Accept : -(rule + 1);
                        int existing = actions[state][t];
                        if (existing != 0 && existing != action)
                        {
                            conflicts.Add(string.Format("{0} on '{1}' in state {2}: {3}", existing > 0 ? "shift/reduce" : "reduce/reduce",
                                symbols[t].Name, state, RuleText(rules, rule, symbols)));
                        }
                        else actions[state][t] = action;
                    }
                }
            }

            if (conflicts.Count > 0) throw new GrammarException("The grammar is not LALR(1): " + string.Join("; ", conflicts.Take(20)));

            return new ParseTables
            {
                Symbols = symbols,
                TerminalCount = terminalCount,
                Terminals = terminals,
                Rules = rules,
                Eof = eof,
                Error = error,
                Actions = actions,
                Gotos = gotos
            };
        }

        private static string RuleText(Rule[] rules, int rule, Symbol[] symbols)
        {
            if (rule == rules.Length) return "the start rule";
            return "<" + rules[rule].Head.Name + "> ::= " + string.Join(" ", rules[rule].Body.Select(s => s.IsTerminal ? "'" + s.Name + "'" : "<" + s.Name + ">"));
        }

        private static HashSet<int> Closure0(int[] kernel, int[][] body, List<int>[] rulesOf, int terminalCount)
        {
            var items = new HashSet<int>(kernel);
            var pending = new Queue<int>(kernel);
            while (pending.Count > 0)
            {
                int item = pending.Dequeue();
                int[] rhs = body[RuleOf(item)];
                if (DotOf(item) == rhs.Length || rhs[DotOf(item)] < terminalCount) continue;
                foreach (int rule in rulesOf[rhs[DotOf(item)]])
                {
                    if (items.Add(Item(rule, 0))) pending.Enqueue(Item(rule, 0));
                }
            }
            return items;
        }

        /// <summary>
        /// The closure of a state's kernel, each item with its lookahead terminals.
        /// </summary>
        private static Dictionary<int, HashSet<int>> Closure1(Dictionary<int, HashSet<int>> kernel, int[][] body, List<int>[] rulesOf, int terminalCount,
            bool[] nullable, HashSet<int>[] first)
        {
            var items = kernel.ToDictionary(e => e.Key, e => new HashSet<int>(e.Value));
            var pending = new Queue<int>(kernel.Keys);
            while (pending.Count > 0)
            {
                int item = pending.Dequeue();
                int[] rhs = body[RuleOf(item)];
                int dot = DotOf(item);
                if (dot == rhs.Length || rhs[dot] < terminalCount) continue;

                // FIRST of what follows the nonterminal, then the item's own lookaheads if all of
                // that can derive nothing.
                var follow = new HashSet<int>();
                int i = dot + 1;
                for (; i < rhs.Length; i++)
                {
                    follow.UnionWith(first[rhs[i]]);
                    if (!nullable[rhs[i]]) break;
                }
                if (i == rhs.Length) follow.UnionWith(items[item]);

                foreach (int rule in rulesOf[rhs[dot]])
                {
                    int added = Item(rule, 0);
                    if (!items.TryGetValue(added, out HashSet<int> set))
                    {
                        items.Add(added, set = new HashSet<int>());
                        pending.Enqueue(added);
                    }
                    else if (!set.IsSupersetOf(follow)) pending.Enqueue(added);
                    set.UnionWith(follow);
                }
            }
            return items;
        }
    }
}

// Stand-in for the grammar-table parser engine: the tokens the parser reads (terminal tokens) and
// the ones its reductions build (nonterminal tokens).
namespace Pelrobex.Scripting.Parse.Model
{
    public abstract class Token
    {
        protected Token(Symbol symbol)
        {
            Symbol = symbol;
        }

        public Symbol Symbol { get; }
    }

    public class TerminalToken : Token
    {
        internal TerminalToken(Symbol symbol, string text, Location location)
            : base(symbol)
        {
            Text = text;
            Location = location;
        }

        public string Text { get; }

        public Location Location { get; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class NonterminalToken : Token
    {
        internal NonterminalToken(Symbol symbol, Token[] tokens)
            : base(symbol)
        {
            Tokens = tokens;
        }

        /// <summary>
        /// The tokens of the rule's right-hand side, in order.
        /// </summary>
        internal Token[] Tokens { get; }
    }

    /// <summary>
    /// Where a token starts: zero-based line, column and character position (VBScriptParser's
    /// callers index their per-line column offsets with them).
    /// </summary>
    public class Location
    {
        internal Location(int position, int lineNr, int columnNr)
        {
            Position = position;
            LineNr = lineNr;
            ColumnNr = columnNr;
        }

        public int Position { get; }

        public int LineNr { get; }

        public int ColumnNr { get; }
    }
}

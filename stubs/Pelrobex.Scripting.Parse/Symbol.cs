// Stand-in for the grammar-table parser engine: a grammar symbol. Terminals take the ids the grammar
// file gives them; nonterminals follow, numbered in the order their rules first appear.
namespace Pelrobex.Scripting.Parse.Model
{
    public class Symbol
    {
        internal Symbol(int id, string name, bool terminal)
        {
            Id = id;
            Name = name;
            IsTerminal = terminal;
        }

        public int Id { get; }

        /// <summary>
        /// The text of a literal terminal, the name of any other symbol (without angle brackets).
        /// </summary>
        public string Name { get; }

        internal bool IsTerminal { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}

// Stand-in for the grammar-table parser engine: thrown by CGTReader when a grammar file cannot be
// read or its rules are not LALR(1).
namespace Pelrobex.Scripting.Parse.Parser.Exception
{
    public class GrammarException : System.Exception
    {
        public GrammarException(string message)
            : base(message)
        {
        }
    }
}

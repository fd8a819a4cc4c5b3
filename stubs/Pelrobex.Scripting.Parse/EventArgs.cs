// Stand-in for the grammar-table parser engine: the arguments of the events LALRParser raises.
using Pelrobex.Scripting.Parse.Model;

namespace Pelrobex.Scripting.Parse.Parser
{
    public class TokenReadEventArgs : System.EventArgs
    {
        internal TokenReadEventArgs(TerminalToken token)
        {
            Token = token;
        }

        public TerminalToken Token { get; }

        /// <summary>
        /// Set to false to stop the parse after this token.
        /// </summary>
        public bool Continue { get; set; } = true;
    }

    public class TokenErrorEventArgs : System.EventArgs
    {
        internal TokenErrorEventArgs(TerminalToken token)
        {
            Token = token;
        }

        /// <summary>
        /// The character no terminal matches, as a token of the Error symbol.
        /// </summary>
        public TerminalToken Token { get; }
    }

    public class ParseErrorEventArgs : System.EventArgs
    {
        internal ParseErrorEventArgs(TerminalToken unexpectedToken, Symbol[] expectedTokens)
        {
            UnexpectedToken = unexpectedToken;
            ExpectedTokens = expectedTokens;
        }

        public TerminalToken UnexpectedToken { get; }

        /// <summary>
        /// The terminals the grammar allows at that point, by id.
        /// </summary>
        public Symbol[] ExpectedTokens { get; }
    }

    public class AcceptEventArgs : System.EventArgs
    {
        internal AcceptEventArgs(Token token)
        {
            Token = token;
        }

        /// <summary>
        /// The reduction of the start symbol.
        /// </summary>
        public Token Token { get; }
    }
}

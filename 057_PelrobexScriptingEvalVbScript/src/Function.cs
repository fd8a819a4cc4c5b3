using System.Collections.Generic;
using Pelrobex.Scripting.Parse.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// A name the parser met that may be a function call: its token, the arguments counted so far,
    /// and how many grouping parentheses are open inside its argument list.
    /// </summary>
    internal class Function
    {
        private readonly List<string> _args = new List<string>();

        public Function(TerminalToken token)
        {
            Token = token;
        }

        public Token Token { get; }

        public int ArgCount => _args.Count;

        public int PrecedenceDepth { get; set; }

        public void AddArg(string arg)
        {
            _args.Add(arg);
        }
    }
}

/*
 * Holds one JSON-path lexer result: the token's kind, its raw text as written in the statement,
 * and its zero-based start.
 */
namespace Pelrobex.Utils.Xml
{
    internal struct JSONPathToken
    {
        public JSONPathTokenType Type;
        public string Text;
        public int Position;
    }

    internal enum JSONPathTokenType
    {
        EoF,
        NotEquals,
        ParentPath,
        OpenPredicate,
        ClosePredicate,
        Equals,
        And,
        ApostropheIdentifier,
        Float,
        False,
        Name,
        Null,
        QuotedIdentifier,
        Separator,
        True
    }
}

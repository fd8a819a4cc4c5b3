/*
 * Carries one XPath lexer result: its kind, raw source text and zero-based start index in the
 * statement.
 */
namespace Pelrobex.Utils.Xml
{
    internal struct XPathToken
    {
        public XPathTokenType Type;
        public string Text;
        public int Position;
    }

    internal enum XPathTokenType
    {
        EoF,
        Separator,
        NamespacePrefixSeparator,
        Attribute,
        OpenPredicate,
        ClosePredicate,
        EqualsComparison,
        AposLiteral,
        NCName,
        Unsupported
    }
}

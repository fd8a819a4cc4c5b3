using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;
using Pelrobex.Utils.Xml.JPath;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// Parses JSON paths into JSONNodeDefinition steps and resolves them against a JSON tree.
    /// A path is steps separated by '/', with an optional leading '/' for the root:
    ///   name, 'quoted name' or "quoted name"   a property
    ///   ..                                     the enclosing property
    ///   name[]                                 the property's whole array
    ///   name[2]                                the second element (1-based)
    ///   name[a/b='x' and c!=1]                 the first element whose values compare (strings,
    ///                                          numbers, true, false, null)
    /// A step may be brackets alone ("[1]"), applied to the current array.
    /// </summary>
    public class JSONParser
    {
        #region public methods
        /// <summary>
        /// An empty path gives no steps; a leading '/' gives a first step with an empty name.
        /// </summary>
        public List<JSONNodeDefinition> Parse(string path)
        {
            List<JSONNodeDefinition> result = new List<JSONNodeDefinition>();
            if (string.IsNullOrEmpty(path)) return result;

            TokenReader reader = new TokenReader(path);

            if (reader.Current.Type == JSONPathTokenType.Separator)
            {
                result.Add(new JSONNodeDefinition { Name = string.Empty });
                reader.Read();
            }

            if (reader.Current.Type != JSONPathTokenType.EoF)
            {
                ParseSteps(reader, result);
            }

            reader.Expect(JSONPathTokenType.EoF);
            return result;
        }

        public static JContainer GetToken(string json, string path)
        {
            return GetToken(JToken.Parse(json) as JContainer, path);
        }

        public static JContainer GetToken(JContainer container, string path)
        {
            return GetToken(container, new JSONParser().Parse(path));
        }

        /// <summary>
        /// Follows the steps from the container: a named step gives the JProperty, a predicate the
        /// array element it selects, and a step with no match null. No steps give the container.
        /// </summary>
        public static JContainer GetToken(JContainer container, List<JSONNodeDefinition> path)
        {
            JToken current = container;

            foreach (JSONNodeDefinition node in path)
            {
                if (current == null) return null;

                if (node.IsParent)
                {
                    current = GetParent(current);
                    continue;
                }

                if (!string.IsNullOrEmpty(node.Name))
                {
                    JObject parent = (current is JProperty ? ((JProperty)current).Value : current) as JObject;
                    current = parent == null ? null : parent.Property(node.Name);
                }

                if (current != null && node.Predicate != null)
                {
                    current = node.Predicate.Get(current is JProperty ? ((JProperty)current).Value : current);
                }
            }

            return current as JContainer;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// The nearest enclosing JProperty, or the root when there is none, so ".." from an array
        /// element gives the property holding the array.
        /// </summary>
        internal static JToken GetParent(JToken token)
        {
            JToken parent = token.Parent;

            while (parent != null && !(parent is JProperty) && parent.Parent != null)
            {
                parent = parent.Parent;
            }

            return parent;
        }
        #endregion

        #region private methods
        private static void ParseSteps(TokenReader reader, List<JSONNodeDefinition> steps)
        {
            steps.Add(ParseStep(reader));

            while (reader.Current.Type == JSONPathTokenType.Separator)
            {
                reader.Read();
                steps.Add(ParseStep(reader));
            }
        }

        private static JSONNodeDefinition ParseStep(TokenReader reader)
        {
            JSONNodeDefinition node = new JSONNodeDefinition { Name = string.Empty };

            switch (reader.Current.Type)
            {
                case JSONPathTokenType.ParentPath:
                    node.Name = reader.Current.Text;
                    node.IsParent = true;
                    reader.Read();
                    return node;

                case JSONPathTokenType.Name:
                case JSONPathTokenType.True:
                case JSONPathTokenType.False:
                case JSONPathTokenType.Null:
                case JSONPathTokenType.And:
                    // keywords are names too where a name is expected
                    node.Name = Unescape(reader.Current.Text, 0, reader.Current.Text.Length);
                    reader.Read();
                    break;

                case JSONPathTokenType.ApostropheIdentifier:
                case JSONPathTokenType.QuotedIdentifier:
                    node.Name = Unquote(reader.Current.Text);
                    reader.Read();
                    break;

                case JSONPathTokenType.OpenPredicate:
                    break;

                default:
                    throw reader.Unexpected();
            }

            if (reader.Current.Type == JSONPathTokenType.OpenPredicate)
            {
                reader.Read();
                node.IsPredicate = true;

                if (reader.Current.Type == JSONPathTokenType.ClosePredicate)
                {
                    node.IsAnonymousPredicate = true;
                }
                else
                {
                    node.Predicate = ParsePredicate(reader);
                }

                reader.Expect(JSONPathTokenType.ClosePredicate);
            }

            return node;
        }

        private static IPredicate ParsePredicate(TokenReader reader)
        {
            IPredicate first = ParseTerm(reader);
            if (reader.Current.Type != JSONPathTokenType.And) return first;

            AndPredicate and = new AndPredicate();
            and.Predicates.Add(first);

            while (reader.Current.Type == JSONPathTokenType.And)
            {
                reader.Read();
                and.Predicates.Add(ParseTerm(reader));
            }

            return and;
        }

        /// <summary>
        /// A number alone is an array index; anything else is a path compared with a value.
        /// </summary>
        private static IPredicate ParseTerm(TokenReader reader)
        {
            long index;

            if (reader.Current.Type == JSONPathTokenType.Float)
            {
                if (!long.TryParse(reader.Current.Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out index)) throw reader.Unexpected();

                reader.Read();
                return new PredicateArrayIndex(index);
            }

            EqualityPredicate predicate = new EqualityPredicate();
            ParseSteps(reader, predicate.Path);

            if (reader.Current.Type == JSONPathTokenType.Equals) predicate.Operator = JPath.PredicateOperator.Equals;
            else if (reader.Current.Type == JSONPathTokenType.NotEquals) predicate.Operator = JPath.PredicateOperator.NotEquals;
            else throw reader.Unexpected();

            reader.Read();

            switch (reader.Current.Type)
            {
                case JSONPathTokenType.ApostropheIdentifier:
                case JSONPathTokenType.QuotedIdentifier:
                    predicate.ValueType = JPathValueType.String;
                    predicate.Value = Unquote(reader.Current.Text);
                    break;
                case JSONPathTokenType.Float:
                    predicate.ValueType = JPathValueType.Decimal;
                    predicate.Value = decimal.Parse(reader.Current.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
                    break;
                case JSONPathTokenType.True:
                case JSONPathTokenType.False:
                    predicate.ValueType = JPathValueType.Boolean;
                    predicate.Value = reader.Current.Type == JSONPathTokenType.True;
                    break;
                case JSONPathTokenType.Null:
                    predicate.ValueType = JPathValueType.Null;
                    break;
                default:
                    throw reader.Unexpected();
            }

            reader.Read();
            return predicate;
        }

        private static string Unquote(string text)
        {
            return Unescape(text, 1, text.Length - 2);
        }

        /// <summary>
        /// Drops each escaping backslash and keeps the character after it.
        /// </summary>
        private static string Unescape(string text, int start, int length)
        {
            StringBuilder result = new StringBuilder(length);

            for (int i = start; i < start + length; i++)
            {
                if (text[i] == '\\' && i + 1 < start + length) i++;
                result.Append(text[i]);
            }

            return result.ToString();
        }
        #endregion

        #region token reader
        private class TokenReader
        {
            private readonly JSONPathLexer _lexer;

            public TokenReader(string path)
            {
                _lexer = new JSONPathLexer(path);
                Read();
            }

            public JSONPathToken Current { get; private set; }

            public void Read()
            {
                Current = _lexer.Next();
            }

            public void Expect(JSONPathTokenType type)
            {
                if (Current.Type != type) throw Unexpected();
                Read();
            }

            public JSONPathParseException Unexpected()
            {
                return new JSONPathParseException(string.Format(XmlRsrc.JPATH_UNEXPECTED_TOKEN, Current.Text, Current.Position + 1));
            }
        }
        #endregion
    }
}

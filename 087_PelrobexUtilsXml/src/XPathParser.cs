/*
 * Turns an XPath string into a list of XmlNodeDefinition steps, and joins such steps back into an
 * XPath. A static constructor loads the compiled grammar on a background thread and sets an event
 * that every Parse waits on. Parse builds a new LALR parser, hooks its events and lets
 * parser_OnTokenRead build the steps in instance fields, as a state machine keyed on the current
 * and previous token. The error handlers throw XPathParseException, and each Parse resets the
 * instance state first.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

using Pelrobex.Scripting.Parse.Parser;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Xml
{
    public class XPathParser
    {
        private const string RSRC_XPATH_COMPILED_GRAMMAR = "XPathGrammar.cgt";

        /// <summary>
        /// Grammar loading runs off the type initialiser. Only a completed load sets the event, and
        /// until then every Parse call blocks.
        /// </summary>
        static XPathParser()
        {
            _initialisationEvent = new ManualResetEvent(false);

            Thread t = new Thread(new ThreadStart(() =>
            {
                using (Stream stream = ResourceHelper.GetEmbeddedResource(RSRC_XPATH_COMPILED_GRAMMAR, typeof(XPathParser).Assembly))
                {
                    _grammarReader = new CGTReader(stream);                    
                }

                _initialisationEvent.Set();
            }));
            
            t.Start();
        }

        #region public methods
        /// <summary>
        /// Parses an XPath statement and translates it into an XmlNodeDefinition collection. This collection
        /// can then be resolved by specialist classes in the Xml namespace.
        /// </summary>
        /// <param name="xPathStatement"></param>
        /// <returns></returns>
        public List<XmlNodeDefinition> Parse(string xPathStatement)
        {
            // Without a namespace manager, any prefixed name makes Parse throw.
            return Parse(xPathStatement, null);
        }

        public List<XmlNodeDefinition> Parse(string xPathStatement, XmlNSManager namespaceManager)
        {
            // Blocks until the background load has assigned _grammarReader.
            _initialisationEvent.WaitOne();

            if (string.IsNullOrEmpty(xPathStatement)) throw new ArgumentNullException("xPathStatement");

            // Each call gets a fresh parser; only the grammar reader is shared across calls and
            // instances.
            LALRParser parser = _grammarReader.CreateNewParser();

            try
            {
                _namespaceManager = namespaceManager;
                _current = null;

                // Starting at EoF means the first token never counts as following an attribute
                // marker or prefix separator.
                _lastToken = AllowedTokens.EoF;

                _state = ParseState.Paths;
                _result = new List<XmlNodeDefinition>();

                // hook our delegates
                parser.OnTokenRead += new LALRParser.TokenReadHandler(parser_OnTokenRead);
                // Handlers report errors by throwing, and the finally block unhooks all three
                // whether Parse returns or throws.
                parser.OnTokenError += new LALRParser.TokenErrorHandler(parser_OnTokenError);
                parser.OnParseError += new LALRParser.ParseErrorHandler(parser_OnParseError);
                
                parser.Parse(xPathStatement);

                // The EoF token has already flushed the last step into _result.
                return _result;
            }
            finally
            {
                if (parser != null)
                {
                    // Removing a new delegate instance works because delegate equality compares
                    // target and method.
                    parser.OnTokenRead -= new LALRParser.TokenReadHandler(parser_OnTokenRead);
                    parser.OnParseError -= new LALRParser.ParseErrorHandler(parser_OnParseError);
                    parser.OnTokenError -= new LALRParser.TokenErrorHandler(parser_OnTokenError);
                }
            }
        }
        
        /// <summary>
        /// An empty list gives an empty string, and the separator goes only between steps, so steps
        /// a and b give a, separator, b.
        /// </summary>
        public static string NamespaceNodeDefCollectionToXPath(List<XmlNodeDefinition> nodeDefinitions)
        {
            string resultXPath = string.Empty;

            foreach (XmlNodeDefinition xmlDef in nodeDefinitions)
            {
                resultXPath += (string.IsNullOrEmpty(resultXPath) ? string.Empty : GlobalResources.XML_XPATH_SEPARATOR);
                resultXPath += xmlDef.SelectableXPath;
            }

            return resultXPath;
        }
        #endregion

        #region event handlers
        private void parser_OnParseError(LALRParser parser, ParseErrorEventArgs args)
        {
            throw new XPathParseException(string.Format(XmlRsrc.INVALID_IDENT_PARSE_EXCEPTION, args.UnexpectedToken));
        }

        private void parser_OnTokenError(LALRParser parser, TokenErrorEventArgs args)
        {
            throw new XPathParseException(string.Format(XmlRsrc.SYNTAX_ERROR_PARSE_EXCEPTION, args.Token.Text));
        }

        private void parser_OnTokenRead(LALRParser parser, TokenReadEventArgs args)
        {
            AllowedTokens token;
            // A symbol id that cannot be converted to AllowedTokens makes TokenTryParse fail, and
            // the check throws with the token text.
            ExceptionExtensions.Check<XPathParseException>(TokenTryParse(args.Token.Symbol.Id, out token), XmlRsrc.PARSE_EXCEPTION_INVALID_PREDICATE_COMPARISON, args.Token.Text);

            switch (token)
            {
                // A separator closes the step being built; only non-empty definitions are added,
                // so a leading separator adds nothing.
                case AllowedTokens.XPathSeparator:
                    if (_current == null) _current = new XmlNodeDefinition();

                    if (!_current.IsEmpty)
                    {
                        _result.Add(_current);
                        _current = new XmlNodeDefinition();
                    }
                    break;
                
                // Without this flush, the final step would be lost.
                case AllowedTokens.EoF:
                    if (_current != null && !_current.IsEmpty) _result.Add(_current);
                    break;

                case AllowedTokens.OpenPredicate:
                    _state = ParseState.InPredicate;
                    break;

                // Predicates do not nest: the closing bracket always returns to path state.
                case AllowedTokens.ClosePredicate:
                    _state = ParseState.Paths;
                    break;
                
                // For a:b, NCName a first sets WriteName to a, the prefix separator then turns a
                // into the namespace prefix, and NCName b overwrites WriteName with b.
                case AllowedTokens.NCName:
                    if (_current == null) _current = new XmlNodeDefinition();

                    if (_state == ParseState.Paths) 
                    {
                        _current.WriteName = args.Token.Text;
                    }
                    else if (_state == ParseState.InPredicate)
                    {
                        // Inside a predicate, a name must follow @ or a prefix colon. So [@p:x]
                        // first sets AttributeName to p, the separator moves p into the attribute
                        // prefix, and x replaces it.
                        ExceptionExtensions.Check<XPathParseException>(_lastToken == AllowedTokens.Attribute ||
                            _lastToken == AllowedTokens.NamespacePrefixSeparator, XmlRsrc.PARSE_EXCEPTION_NON_ATTRIBUTE_PREDICATE, args.Token.Text);
                        _current.AttributeName = args.Token.Text;
                    }

                    break;

                case AllowedTokens.NamespacePrefixSeparator:
                    // The prefix is the previous token's text, kept in _lastTokenText; a colon
                    // after anything but a name is rejected.
                    ExceptionExtensions.Check<XPathParseException>(_lastToken == AllowedTokens.NCName, XmlRsrc.PARSE_EXCEPTION_UNKOWN_TOKEN, _lastTokenText);

                    // The manager must be present before the prefix lookup on the next line can
                    // run.
                    ExceptionExtensions.Check<XPathParseException>(_namespaceManager != null, string.Format(XmlRsrc.PARSE_EXCEPTION_NO_NS_MANAGER, _lastTokenText));
                    ExceptionExtensions.Check<XPathParseException>(_namespaceManager.HasNamespaceByPrefix(_lastTokenText), XmlRsrc.PARSE_EXCEPTION_UNKNOWN_NAMESPACE, _lastTokenText);

                    // The state decides whether the prefix belongs to the element or to the
                    // predicate's attribute.
                    if (_state == ParseState.Paths)
                    {
                        _current.Namespace = _namespaceManager.NamespaceByPrefix(_lastTokenText);
                        _current.Prefix = _lastTokenText;
                    }
                    else
                    {
                        _current.AttributeNamespace = _namespaceManager.NamespaceByPrefix(_lastTokenText);
                        _current.AttributePrefix = _lastTokenText;
                    }
                    break;

                case AllowedTokens.AposLiteral:
                    ExceptionExtensions.Check<XPathParseException>(_state == ParseState.InPredicate, XmlRsrc.PARSE_EXCEPTION_LITERAL_IN_ELEMENT, args.Token.Text);
                    // Strips the enclosing apostrophes, so 'abc' gives abc.
                    _current.AttributeValue = (args.Token.Text).Substring(1, args.Token.Text.Length - 2);
                    break;
            }

            // This is recorded after every token, including ones the switch ignores such as
            // Attribute and EqualsComparison, so the checks above can see an @ before a name.
            _lastToken = token;
            _lastTokenText = args.Token.Text;
        }

        /// <summary>
        /// The id goes through its string form into the enum; on failure, result gets EoF only so
        /// the out parameter is assigned.
        /// </summary>
        private bool TokenTryParse(int id, out AllowedTokens result)
        {
            try
            {
                result = Converter.ConvertTo<AllowedTokens>(id.ToString());
                return true;
            }
            catch (Exception)
            {
                result = AllowedTokens.EoF;
                return false;
            }
        }
        #endregion

        #region member fields
        private enum ParseState
        {
            Paths = 1,
            InPredicate = 2        
        }
        
        /// <summary>
        /// Values are the grammar's symbol ids for the tokens this class handles, and must agree
        /// with the compiled grammar resource.
        /// </summary>
        private enum AllowedTokens
        {
            EoF = 0,
            XPathSeparator = 9,
            NamespacePrefixSeparator = 11,
            Attribute = 12,
            OpenPredicate = 13,
            ClosePredicate = 14,
            EqualsComparison = 19,
            AposLiteral = 23,
            NCName = 27
        }

        /// <summary>
        /// Static and shared by every instance; set once by the loading thread.
        /// </summary>
        private static ManualResetEvent _initialisationEvent;
        private static CGTReader _grammarReader;
        /// <summary>
        /// Per-call parse state, overwritten at the start of each Parse.
        /// </summary>
        private XmlNSManager _namespaceManager;
        private List<XmlNodeDefinition> _result;
        private XmlNodeDefinition _current;
        private ParseState _state;
        private AllowedTokens _lastToken;
        private string _lastTokenText;
        #endregion
    }
}

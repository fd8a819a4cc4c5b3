using MediatR;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Parse.Model;
using Pelrobex.Scripting.Parse.Parser;
using Pelrobex.Scripting.Parse.Parser.Exception;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Class that handles the parsing of the VBScript Code
    /// </summary>
    public class VBScriptParser
    {
        #region Private constants

        /// <summary>
        /// Constant holding the name of the embedded resource that
        /// holds the Compiled Grammar Table
        /// </summary>
        const string RSRC_VB_SCRIPT_COMPILED_GRAMMAR = "VBScript.cgt";

        /// <summary>
        /// Symbol id of an opening parenthesis
        /// </summary>
        const int OPEN_PAREN = 6;

        /// <summary>
        /// Symbol id of a closing parenthesis
        /// </summary>
        const int CLOSE_PAREN = 7;

        /// <summary>
        /// Symbol id of a comma
        /// </summary>
        const int COMMA = 10;

        /// <summary>
        /// Symbol id of the variable declaration keyword
        /// </summary>
        const int VARIABLE_KEYWORD = 33;

        /// <summary>
        /// Symbol id of an identifier
        /// </summary>
        const int IDENTIFIER = 54;

        #endregion

        #region Private variables

        /// <summary>
        /// Variable that holds the Function Collections
        /// available in Pelrobex.
        /// </summary>
        readonly FunctionCollections _functionCollections;

        /// <summary>
        /// Instance of the Parser
        /// </summary>
        readonly LALRParser _parser;

        /// <summary>
        /// Variable used when determining if functions are
        /// OK to call.
        /// </summary>
        readonly Stack<Function> _functions = new Stack<Function>();

        /// <summary>
        /// List of variables that are defined in script
        /// </summary>
        readonly List<string> _variables = new List<string>();

        /// <summary>
        /// The last token that was found
        /// </summary>
        TerminalToken? _lastToken;

        /// <summary>
        /// Variable used to track how many sub function
        /// declarations are in the current statement.
        /// </summary>
        int _noFunctionPrecedence = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.  This loads the
        /// compiled grammar table from the embedded
        /// resource and creates a LALRParser out of
        /// it
        /// </summary>
        public VBScriptParser(ConnectorFactoryInstance connectorInstance, IMediator mediator, ConfigurationServices configurationServices)
        {
            // The connection factory is built here so the function collections can resolve
            // functions that need database access.
            var databaseConnectionFactory = new ManagedDatabaseConnectionFactory(mediator);
            _functionCollections = new FunctionCollections(connectorInstance, true, mediator, configurationServices, databaseConnectionFactory);

            // The grammar stream is disposed as soon as the parser has been built, so the parser
            // must hold everything it needs from the table.
            LALRParser? lALRParser;
            using (Stream cgt = ResourceHelper.GetEmbeddedResource(RSRC_VB_SCRIPT_COMPILED_GRAMMAR, GetType().Assembly))
            {
                var cgtBuilder = new CGTReader(cgt);
                lALRParser = cgtBuilder.CreateNewParser();
            }

            _parser = lALRParser;
            // The handlers are attached once per instance, so every call to ParseSource reuses
            // them and relies on the state reset at its start.
            _parser.OnAccept += AcceptEvent;
            _parser.OnTokenError += _parser_OnTokenError;
            _parser.OnParseError += _parser_OnParserError;
            _parser.OnTokenRead += _parser_OnTokenRead;
        }

        #endregion

        /// <summary>
        /// The functions a script may call, by loader.
        /// </summary>
        internal FunctionCollections FunctionCollections => _functionCollections;

        #region Methods

        /// <summary>
        /// Method that sets the code to be parsed and then parses
        /// the code to make sure that it does not contain any
        /// invalid calls.  If it does then a VBScriptParseException
        /// exception is thrown.
        /// </summary>
        /// <param name="source"></param>
        public void ParseSource(string source)
        {
            // Each call starts from clean tracking state, so one instance can parse many sources
            // in turn; leftover stack entries would otherwise leak between scripts.
            _parser.TrimReductions = true;
            _lastToken = null;
            _functions.Clear();
            _variables.Clear();
            _noFunctionPrecedence = 0;

            try
            {

                // Do not parse if the source is empty
                if (!String.IsNullOrEmpty(source))
                {
                    // Check to see if the last char if not a new line char, if not
                    // then add one to the source.
                    char c = source[source.Length - 1];
                    // This condition is true for every character, so a newline is always appended,
                    // even when the source already ends with one.
                    if (c != '\r' || c != '\n')
                        source += Environment.NewLine;

                    // Change the source to only contain LF instead of CRLF
                    source = source.Replace("\r\n", "\n");

                    // Parse that code
                    _parser.Parse(source);
                }
            }
            finally
            {

            }
        }

        /// <summary>
        /// Delegate Method used to track the success of the source
        /// code being parsed.
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="args"></param>
        void AcceptEvent(LALRParser parser, AcceptEventArgs args)
        {
        }

        /// <summary>
        /// Method that handles an invalid token
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="args"></param>
        void _parser_OnTokenError(LALRParser parser, TokenErrorEventArgs args)
        {
            // Throwing from the event handler aborts Parse, so the first bad token ends the whole
            // check.
            throw CreateParseException(string.Format(VBScriptParserRsrc.SYNTAX_ERROR_PARSE_EXCEPTION, args.Token.Text), args.Token);
        }

        /// <summary>
        /// Method that handles invalid identifiers passed into
        /// this parse by the grammar table.
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="args"></param>
        void _parser_OnParserError(LALRParser parser, ParseErrorEventArgs args)
        {

            // See if we are processing a newline char
            String tokenText = args.UnexpectedToken.ToString() == "\n" ? VBScriptParserRsrc.NEWLINE_REPLACEMENT : args.UnexpectedToken.ToString();

            // Throw the apprpriate exception
            throw CreateParseException(string.Format(VBScriptParserRsrc.INVALID_IDENT_PARSE_EXCEPTION, tokenText, args.ExpectedTokens[0].Name), args.UnexpectedToken);
        }

        /// <summary>
        /// Method that handles the security checks on the
        /// VBScript code that is being parsed.
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="args"></param>
        void _parser_OnTokenRead(LALRParser parser, TokenReadEventArgs args)
        {

            // Every check below compares the current token with the one before it, so nothing runs
            // for the very first token.
            if (_lastToken != null)
            {
                // An identifier followed by symbol 19 is taken as something other than a call, so
                // the function pushed for it is dropped.
                if (args.Token.Symbol.Id == 19 && _lastToken.Symbol.Id == IDENTIFIER)
                {
                    if (_functions.Count > 0)
                    {
                        _functions.Pop();
                    }
                }


                // The top function is its own previous token and no parenthesis follows, so it is
                // a call without parentheses and is checked with zero arguments, without throwing.
                if (_functions.Count > 0 && ((TerminalToken)_functions.Peek().Token).Text == _lastToken.Text && args.Token.Symbol.Id != OPEN_PAREN)
                {
                    // This handles the case of no parens on the function call
                    if (IsFunctionValid(_functions.Peek(), false))
                        _functions.Pop();
                }
                else if (_lastToken.Symbol.Id != OPEN_PAREN && args.Token.Symbol.Id == CLOSE_PAREN && _functions.Count > 0 && _functions.Peek().ArgCount == 0)
                {
                    // Add a single arg to the last pushed function
                    _functions.Peek().AddArg(args.Token.Text);
                }

                // The token after the declaration keyword is the new variable name; names are
                // lower-cased so the duplicate check ignores case.
                if(_lastToken.Symbol.Id == VARIABLE_KEYWORD)
                {
                    string varName = args.Token.Text.ToLower();
                    if(_variables.Contains(varName))
                    {
                        throw CreateParseException(VBScriptParserRsrc.DUPLICATE_VAR_NAME_DECLARATION, args.Token);
                    }
                    _variables.Add(varName);
                }

                // A parenthesis not directly after an identifier is only grouping, so it raises a
                // depth counter instead of starting an argument list.
                if (_lastToken.Symbol.Id != IDENTIFIER && args.Token.Symbol.Id == OPEN_PAREN)
                {
                    // Increase the precedence depth of the current function
                    if (_functions.Count == 0)
                    {
                        _noFunctionPrecedence++;
                    }
                    else
                    {
                        _functions.Peek().PrecedenceDepth++;
                    }
                }
            }

            _lastToken = args.Token;

            // Any identifier that is not a declared variable is treated as a possible function
            // call and checked later.
            if (args.Token.Symbol.Id == IDENTIFIER && !_variables.Contains(args.Token.Text.ToLower()))
            {
                // Push the function token onto the stack
                Function function = new Function(args.Token);
                _functions.Push(function);
            }

            // Is this a comma
            if (args.Token.Symbol.Id == COMMA && _functions.Count > 0)
            {
                // The first comma also accounts for the argument before it, so "f(a,b)" ends with
                // two arguments and "f(,)" too.
                if (_functions.Peek().ArgCount == 0)
                {
                    // Add an empty token to account for a blank first entry before this comma
                    _functions.Peek().AddArg(String.Empty);
                }

                // Add a blank entry to deal with condensed commas without whitespace
                _functions.Peek().AddArg(String.Empty);
            }

            // Is this an close paren?
            if (args.Token.Symbol.Id == CLOSE_PAREN && _functions.Count > 0)
            {
                // Only a closing parenthesis at depth zero ends the argument list; deeper ones
                // just unwind grouping parentheses.
                if (_functions.Peek().PrecedenceDepth == 0)
                {
                    // We are at the closing paren, lets get the function
                    Function function = _functions.Pop();

                    // Make sure this function is a valid name
                    if (function.Token is TerminalToken)
                    {
                        TerminalToken ident = (function.Token as TerminalToken)!;
                        if (IsFunctionValid(function, true) == false)
                            args.Continue = false;
                    }
                    else if (function.Token is NonterminalToken)
                    {
                        throw new NotImplementedException(VBScriptParserRsrc.NON_TERMINAL1_EXCEPTION);
                    }
                }
                else
                {
                    // With no function open, the depth belongs to the top-level grouping counter.
                    if (_functions.Count == 0)
                    {
                        _noFunctionPrecedence--;
                        return;
                    }

                    // Reduce the precedence level
                    _functions.Peek().PrecedenceDepth--;
                }
            }
        }

        /// <summary>
        /// Method that processes Tokens that are functions
        /// making checks against the number of args and 
        /// throwing VBScriptParseException as 
        /// required
        /// </summary>
        /// <param name="fun"></param>
        /// <param name="throwException"></param>
        /// <returns></returns>
        bool IsFunctionValid(Function fun, bool throwException)
        {
            if (fun.Token is TerminalToken)
            {
                // Get the function
                TerminalToken ident = (fun.Token as TerminalToken)!;

                // Assume its a valid function
                string funcName = ident.Text.ToLower();

                // These names are always accepted without a lookup in the function collections.
                if (funcName == "test" || funcName == "vbcrlf" || funcName == "vbcr" || funcName == "vblf")
                    return true;

                // Make sure the function exists
                if (!_functionCollections.FunctionExists(funcName))
                    throw CreateParseException(string.Format(VBScriptParserRsrc.INVALID_FUNCTION_EXCEPTION, funcName), ident);

                // Get the function
                IFunction function = _functionCollections.GetFunction(funcName);

                // Get the required args assigment
                int noArgs = fun.ArgCount; // Make sure we get the most up to date arg count

                // Make sure the necesssary funcs are there
                for (int i = 0; i < function.Arguments!.Length; i++)
                {
                    // Make sure we have enough arguments
                    if (function.Arguments[i] == noArgs || function.Arguments[i] == -1)
                        return true;
                }

                // Throw an Exception about being too little args
                if (throwException)
                {
                    // The first entry of the allowed argument counts decides whether the message
                    // reports too few or too many.
                    if (Convert.ToInt32(function.Arguments[0]) > fun.ArgCount)
                        throw CreateParseException(string.Format(VBScriptParserRsrc.TOO_FEW_ARG_COUNT_EXCEPTION, ident.Text, noArgs), ident);
                    else
                        throw CreateParseException(string.Format(VBScriptParserRsrc.TOO_MANY_ARG_COUNT_EXCEPTION, ident.Text, noArgs), ident);
                }
                // Reached only when no allowed count matched and throwing was not requested.
                return false;
            }

            throw new Exception(VBScriptParserRsrc.NON_TERMINAL2_EXCEPTION);
        }

        /// <summary>
        /// Method that creates an instance of VBScriptParseException and 
        /// sets its line, character and position based on the passed in 
        /// Token.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        VBScriptParseException CreateParseException(string message, TerminalToken token)
        {
            return new VBScriptParseException(message)
            {
                Column = token.Location.ColumnNr,
                Line = token.Location.LineNr,
                Position = token.Location.Position,
            };
        }

        #endregion
    }
}

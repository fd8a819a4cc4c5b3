// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// reads the tokens of a script into its functions and outer-scope statements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VBScriptTranslator.LegacyParser.Exceptions;
using VBScriptTranslator.LegacyParser.Tokens.Basic;

namespace VBScriptTranslator.CSharpWriter.CodeTranslation
{
    internal class Parser
    {
        private readonly List<Token> _tokens;
        private int _index;

        private Parser(List<Token> tokens)
        {
            _tokens = tokens;
        }

        public static ParsedProgram Parse(List<Token> tokens)
        {
            return new Parser(tokens).ParseProgram();
        }

        private Token Current
        {
            get { return _tokens[_index]; }
        }

        private Token Peek(int offset)
        {
            return _tokens[Math.Min(_index + offset, _tokens.Count - 1)];
        }

        private bool AtEndOfInput
        {
            get { return _index >= _tokens.Count - 1; }
        }

        private Token Next()
        {
            Token token = Current;
            if (_index < _tokens.Count - 1)
                _index++;
            return token;
        }

        private static bool IsKeyWord(Token token, string word)
        {
            return token is KeyWordToken && token.Is(word);
        }

        private static bool IsName(Token token, string word)
        {
            return token is NameToken && token.Is(word);
        }

        private static bool IsOperator(Token token, string op)
        {
            return token is OperatorToken && token.Content == op;
        }

        private static bool IsEndOfStatement(Token token)
        {
            return token is EndOfStatementToken;
        }

        private static VBScriptTranslationException Fail(string message, Token token)
        {
            return new VBScriptTranslationException(message, token.LineIndex, token.ColumnIndex);
        }

        private bool IsEndOf(string word)
        {
            return IsKeyWord(Current, "End") && IsKeyWord(Peek(1), word);
        }

        private void ExpectEndOf(string word)
        {
            if (!IsEndOf(word))
                throw Fail("Expected 'End " + word + "'", Current);
            Next();
            Next();
        }

        private Token ExpectKeyWord(string word)
        {
            if (!IsKeyWord(Current, word))
                throw Fail("Expected '" + word + "'", Current);
            return Next();
        }

        private Token ExpectOperator(string op)
        {
            if (!IsOperator(Current, op))
                throw Fail("Expected '" + op + "'", Current);
            return Next();
        }

        private Token ExpectName()
        {
            if (!(Current is NameToken))
                throw Fail("Expected identifier", Current);
            return Next();
        }

        private void ExpectEndOfStatement()
        {
            if (!IsEndOfStatement(Current))
                throw Fail("Expected end of statement", Current);
            Next();
        }

        private void SkipEndsOfStatements()
        {
            while (!AtEndOfInput && IsEndOfStatement(Current))
                Next();
        }

        private ParsedProgram ParseProgram()
        {
            var program = new ParsedProgram();
            while (true)
            {
                SkipEndsOfStatements();
                if (AtEndOfInput)
                    return program;
                if (IsKeyWord(Current, "Option"))
                {
                    Next();
                    if (!IsName(Current, "Explicit"))
                        throw Fail("Expected 'Explicit'", Current);
                    Next();
                    program.OptionExplicit = true;
                }
                else if (IsDeclarationStart())
                    program.Functions.Add(ParseFunction());
                else
                    program.OuterStatements.Add(ParseStatement());
                ExpectEndOfStatement();
            }
        }

        private bool IsDeclarationStart()
        {
            int offset = IsKeyWord(Current, "Public") || IsKeyWord(Current, "Private") ? 1 : 0;
            if (offset == 1 && IsName(Peek(1), "Default"))
                offset = 2;
            Token token = Peek(offset);
            // Class blocks and Property Get, Let or Set declarations throw here in this stub,
            // unlike VBScriptTranslator, which translates VBScript classes and their properties.
            if (IsKeyWord(token, "Class")
                || (IsName(token, "Property") && (IsName(Peek(offset + 1), "Get") || IsKeyWord(Peek(offset + 1), "Let") || IsKeyWord(Peek(offset + 1), "Set"))))
                throw Fail("Classes and properties are not supported", token);
            return IsKeyWord(token, "Function") || IsKeyWord(token, "Sub");
        }

        private FunctionDeclaration ParseFunction()
        {
            Token start = Current;
            if (IsKeyWord(Current, "Public") || IsKeyWord(Current, "Private"))
                Next();
            if (IsName(Current, "Default"))
                Next();
            bool isSub = IsKeyWord(Next(), "Sub");
            var declaration = new FunctionDeclaration(start, ExpectName(), isSub);
            if (IsOperator(Current, "("))
            {
                Next();
                while (!IsOperator(Current, ")"))
                {
                    if (IsKeyWord(Current, "ByVal") || IsKeyWord(Current, "ByRef"))
                        Next();
                    declaration.Parameters.Add(ExpectName());
                    if (IsOperator(Current, "("))
                    {
                        Next();
                        ExpectOperator(")");
                    }
                    if (!IsOperator(Current, ","))
                        break;
                    Next();
                }
                ExpectOperator(")");
            }
            ExpectEndOfStatement();
            string kind = isSub ? "Sub" : "Function";
            declaration.Body = ParseBlock(() => IsEndOf(kind));
            ExpectEndOf(kind);
            return declaration;
        }

        /// <summary>
        /// Statements up to the one the terminator recognises, which is left to the caller.
        /// </summary>
        private List<Statement> ParseBlock(Func<bool> isTerminator)
        {
            var statements = new List<Statement>();
            while (true)
            {
                SkipEndsOfStatements();
                if (AtEndOfInput || isTerminator())
                    return statements;
                if (IsDeclarationStart())
                    throw Fail("Syntax error", Current);
                statements.Add(ParseStatement());
                ExpectEndOfStatement();
            }
        }

        private Statement ParseStatement()
        {
            Token start = Current;
            if (start is KeyWordToken)
            {
                switch (start.Content.ToLowerInvariant())
                {
                    case "dim":
                        Next();
                        return ParseDim(start);
                    case "public":
                    case "private":
                        Next();
                        if (IsKeyWord(Current, "Const"))
                        {
                            Next();
                            return ParseConst(start);
                        }
                        return ParseDim(start);
                    case "const":
                        Next();
                        return ParseConst(start);
                    case "redim":
                        return ParseReDim();
                    case "erase":
                        Next();
                        return new EraseStatement(start, ExpectName());
                    case "set":
                    case "let":
                    {
                        Next();
                        ReferenceExpression target = ParseReference(false);
                        ExpectOperator("=");
                        return new AssignmentStatement(start, target, ParseExpression(), start.Is("Set"));
                    }
                    case "call":
                        Next();
                        return new CallStatement(start, ParseReference(false));
                    case "if":
                        return ParseIf();
                    case "select":
                        return ParseSelect();
                    case "for":
                        return ParseFor();
                    case "do":
                        return ParseDo();
                    case "while":
                    {
                        Next();
                        Expression condition = ParseExpression();
                        ExpectEndOfStatement();
                        List<Statement> body = ParseBlock(() => IsKeyWord(Current, "Wend"));
                        ExpectKeyWord("Wend");
                        return new DoStatement(start, condition, false, false, body);
                    }
                    case "exit":
                    {
                        Next();
                        Token what = Current;
                        if (!(IsKeyWord(what, "Do") || IsKeyWord(what, "For") || IsKeyWord(what, "Function") || IsKeyWord(what, "Sub")))
                            throw Fail("Expected 'Do', 'For', 'Function' or 'Sub'", what);
                        Next();
                        return new ExitStatement(start, what.Content.ToLowerInvariant());
                    }
                    case "on":
                        return ParseOnError();
                    case "with":
                    {
                        Next();
                        Expression subject = ParseExpression();
                        ExpectEndOfStatement();
                        List<Statement> body = ParseBlock(() => IsEndOf("With"));
                        ExpectEndOf("With");
                        return new WithStatement(start, subject, body);
                    }
                    case "stop":
                        Next();
                        return new DimStatement(start);
                }
                throw Fail("Expected statement", start);
            }
            if (start is NameToken || IsOperator(start, "."))
                return ParseAssignmentOrCall();
            throw Fail("Expected statement", start);
        }

        private Statement ParseDim(Token start)
        {
            var statement = new DimStatement(start);
            while (true)
            {
                Token name = ExpectName();
                List<Expression> bounds = null;
                if (IsOperator(Current, "("))
                {
                    Next();
                    bounds = IsOperator(Current, ")") ? new List<Expression>() : ParseExpressionList();
                    ExpectOperator(")");
                }
                statement.Variables.Add(new KeyValuePair<Token, List<Expression>>(name, bounds));
                if (!IsOperator(Current, ","))
                    return statement;
                Next();
            }
        }

        private Statement ParseConst(Token start)
        {
            var statement = new ConstStatement(start);
            while (true)
            {
                Token name = ExpectName();
                ExpectOperator("=");
                statement.Constants.Add(new KeyValuePair<Token, Expression>(name, ParseExpression()));
                if (!IsOperator(Current, ","))
                    return statement;
                Next();
            }
        }

        private Statement ParseReDim()
        {
            Token start = Next();
            bool preserve = IsName(Current, "Preserve");
            if (preserve)
                Next();
            var statement = new ReDimStatement(start, preserve);
            while (true)
            {
                Token name = ExpectName();
                ExpectOperator("(");
                statement.Variables.Add(new KeyValuePair<Token, List<Expression>>(name, ParseExpressionList()));
                ExpectOperator(")");
                if (!IsOperator(Current, ","))
                    return statement;
                Next();
            }
        }

        private Statement ParseIf()
        {
            Token start = Next();
            var statement = new IfStatement(start);
            Expression condition = ParseExpression();
            ExpectKeyWord("Then");
            if (!IsEndOfStatement(Current))
            {
                // The one-line form: statements up to Else or the end of the line.
                statement.Branches.Add(new KeyValuePair<Expression, List<Statement>>(condition, ParseLineOfStatements()));
                if (IsKeyWord(Current, "Else"))
                {
                    Next();
                    statement.ElseBlock = ParseLineOfStatements();
                }
                return statement;
            }

            Func<bool> branchEnds = () => IsKeyWord(Current, "ElseIf") || IsKeyWord(Current, "Else") || IsEndOf("If");
            statement.Branches.Add(new KeyValuePair<Expression, List<Statement>>(condition, ParseBlock(branchEnds)));
            while (IsKeyWord(Current, "ElseIf"))
            {
                Next();
                condition = ParseExpression();
                ExpectKeyWord("Then");
                statement.Branches.Add(new KeyValuePair<Expression, List<Statement>>(condition, ParseBlock(branchEnds)));
            }
            if (IsKeyWord(Current, "Else"))
            {
                Next();
                statement.ElseBlock = ParseBlock(() => IsEndOf("If"));
            }
            ExpectEndOf("If");
            return statement;
        }

        private List<Statement> ParseLineOfStatements()
        {
            var statements = new List<Statement>();
            while (true)
            {
                statements.Add(ParseStatement());
                if (!(Current is EndOfStatementToken) || ((EndOfStatementToken)Current).IsLineEnd)
                    return statements;
                Next();
                if (IsEndOfStatement(Current) || IsKeyWord(Current, "Else"))
                    return statements;
            }
        }

        private Statement ParseSelect()
        {
            Token start = Next();
            ExpectKeyWord("Case");
            var statement = new SelectStatement(start, ParseExpression());
            ExpectEndOfStatement();
            Func<bool> caseEnds = () => IsKeyWord(Current, "Case") || IsEndOf("Select");
            while (true)
            {
                SkipEndsOfStatements();
                if (IsEndOf("Select"))
                {
                    ExpectEndOf("Select");
                    return statement;
                }
                ExpectKeyWord("Case");
                if (IsKeyWord(Current, "Else"))
                {
                    Next();
                    statement.ElseBlock = ParseBlock(caseEnds);
                    continue;
                }
                List<Expression> values = ParseExpressionList();
                statement.Cases.Add(new KeyValuePair<List<Expression>, List<Statement>>(values, ParseBlock(caseEnds)));
            }
        }

        private Statement ParseFor()
        {
            Token start = Next();
            if (IsKeyWord(Current, "Each"))
            {
                Next();
                Token item = ExpectName();
                ExpectKeyWord("In");
                Expression collection = ParseExpression();
                ExpectEndOfStatement();
                List<Statement> eachBody = ParseBlock(() => IsKeyWord(Current, "Next"));
                ExpectNext();
                return new ForEachStatement(start, item, collection, eachBody);
            }
            Token variable = ExpectName();
            ExpectOperator("=");
            Expression from = ParseExpression();
            ExpectKeyWord("To");
            Expression to = ParseExpression();
            Expression step = null;
            if (IsName(Current, "Step"))
            {
                Next();
                step = ParseExpression();
            }
            ExpectEndOfStatement();
            List<Statement> body = ParseBlock(() => IsKeyWord(Current, "Next"));
            ExpectNext();
            return new ForStatement(start, variable, from, to, step, body);
        }

        private void ExpectNext()
        {
            ExpectKeyWord("Next");
            if (Current is NameToken)
                Next();
        }

        private Statement ParseDo()
        {
            Token start = Next();
            Expression condition = null;
            bool until = false;
            if (IsKeyWord(Current, "While") || IsKeyWord(Current, "Until"))
            {
                until = IsKeyWord(Next(), "Until");
                condition = ParseExpression();
            }
            ExpectEndOfStatement();
            List<Statement> body = ParseBlock(() => IsKeyWord(Current, "Loop"));
            ExpectKeyWord("Loop");
            if (condition == null && (IsKeyWord(Current, "While") || IsKeyWord(Current, "Until")))
            {
                until = IsKeyWord(Next(), "Until");
                return new DoStatement(start, ParseExpression(), until, true, body);
            }
            return new DoStatement(start, condition, until, false, body);
        }

        private Statement ParseOnError()
        {
            Token start = Next();
            if (!IsName(Current, "Error"))
                throw Fail("Expected 'Error'", Current);
            Next();
            if (IsName(Current, "Resume") && IsKeyWord(Peek(1), "Next"))
            {
                Next();
                Next();
                return new OnErrorStatement(start, true);
            }
            if (IsKeyWord(Current, "GoTo") && Peek(1) is NumericValueToken && Peek(1).Content == "0")
            {
                Next();
                Next();
                return new OnErrorStatement(start, false);
            }
            throw Fail("Expected 'Resume Next' or 'GoTo 0'", Current);
        }

        private Statement ParseAssignmentOrCall()
        {
            Token start = Current;
            ReferenceExpression target = ParseReference(true);
            if (IsOperator(Current, "="))
            {
                Next();
                return new AssignmentStatement(start, target, ParseExpression(), false);
            }
            if (!IsEndOfStatement(Current) && !IsKeyWord(Current, "Else"))
            {
                // A call with its arguments written without brackets: Foo a, b
                ReferenceSegment last = target.Segments[target.Segments.Count - 1];
                if (last.Arguments != null)
                    throw Fail("Expected end of statement", Current);
                last.Arguments = ParseExpressionList();
            }
            return new CallStatement(start, target);
        }

        private ReferenceExpression ParseReference(bool atStatementStart)
        {
            Token start = Current;
            bool startsWithDot = IsOperator(start, ".");
            if (startsWithDot)
                Next();
            Token name = Current;
            if (!(name is NameToken) && !(startsWithDot && name is KeyWordToken))
                throw Fail("Expected identifier", name);
            Next();
            var reference = new ReferenceExpression(start, startsWithDot);
            reference.Segments.Add(new ReferenceSegment(name, null));
            while (true)
            {
                ReferenceSegment last = reference.Segments[reference.Segments.Count - 1];
                if (IsOperator(Current, "("))
                {
                    // At the start of a statement "Foo (a), b" passes (a) as the first argument; the
                    // brackets hold the arguments only when nothing but the end follows them.
                    if (atStatementStart && Current.AfterWhitespace && last.Arguments == null)
                    {
                        Token afterBrackets = _tokens[ClosingBracket(_index) + 1];
                        if (!IsEndOfStatement(afterBrackets) && !IsKeyWord(afterBrackets, "Else") && !IsOperator(afterBrackets, "="))
                            return reference;
                    }
                    List<Expression> arguments = ParseBracketedArguments();
                    if (last.Arguments == null)
                        last.Arguments = arguments;
                    else
                        reference.Segments.Add(new ReferenceSegment(null, arguments));
                }
                else if (IsOperator(Current, ".") && !Current.AfterWhitespace)
                {
                    Next();
                    Token member = Current;
                    if (!(member is NameToken) && !(member is KeyWordToken))
                        throw Fail("Expected identifier", member);
                    Next();
                    reference.Segments.Add(new ReferenceSegment(member, null));
                }
                else
                    return reference;
            }
        }

        private int ClosingBracket(int open)
        {
            int depth = 0;
            for (int i = open; i < _tokens.Count - 1; i++)
            {
                if (IsOperator(_tokens[i], "("))
                    depth++;
                else if (IsOperator(_tokens[i], ")") && --depth == 0)
                    return i;
                else if (IsEndOfStatement(_tokens[i]))
                    break;
            }
            throw Fail("Expected ')'", _tokens[open]);
        }

        private List<Expression> ParseBracketedArguments()
        {
            ExpectOperator("(");
            var arguments = IsOperator(Current, ")") ? new List<Expression>() : ParseExpressionList();
            ExpectOperator(")");
            return arguments;
        }

        private List<Expression> ParseExpressionList()
        {
            var expressions = new List<Expression>();
            while (true)
            {
                expressions.Add(ParseExpression());
                if (!IsOperator(Current, ","))
                    return expressions;
                Next();
            }
        }

        // Operators from the loosest binding to the tightest: Imp, Eqv, Xor, Or, And, Not,
        // comparisons, &, + and -, Mod, \, * and /, unary minus, ^.

        private Expression ParseExpression()
        {
            return ParseBinary(0);
        }

        private static readonly string[][] _binaryLevels =
        {
            new[] { "imp" }, new[] { "eqv" }, new[] { "xor" }, new[] { "or" }, new[] { "and" }, null,
            new[] { "=", "<>", "<", ">", "<=", ">=", "is" }, new[] { "&" }, new[] { "+", "-" }, new[] { "mod" },
            new[] { "\\" }, new[] { "*", "/" }
        };

        private Expression ParseBinary(int level)
        {
            if (level == _binaryLevels.Length)
                return ParseUnary();
            if (_binaryLevels[level] == null)
            {
                // Not binds more loosely than the comparisons: Not a = b is Not (a = b).
                if (IsKeyWord(Current, "Not"))
                {
                    Token op = Next();
                    return new UnaryExpression(op, ParseBinary(level));
                }
                return ParseBinary(level + 1);
            }
            Expression left = ParseBinary(level + 1);
            while (IsBinaryOperator(Current, _binaryLevels[level]))
            {
                Token op = Next();
                left = new BinaryExpression(op, left, ParseBinary(level + 1));
            }
            return left;
        }

        private static bool IsBinaryOperator(Token token, string[] operators)
        {
            if (!(token is OperatorToken) && !(token is KeyWordToken))
                return false;
            return operators.Contains(token.Content.ToLowerInvariant());
        }

        private Expression ParseUnary()
        {
            if (IsOperator(Current, "-") || IsOperator(Current, "+"))
            {
                Token op = Next();
                return new UnaryExpression(op, ParseUnary());
            }
            Expression left = ParsePrimary();
            while (IsOperator(Current, "^"))
            {
                Token op = Next();
                left = new BinaryExpression(op, left, ParseExponent());
            }
            return left;
        }

        private Expression ParseExponent()
        {
            if (IsOperator(Current, "-") || IsOperator(Current, "+"))
            {
                Token op = Next();
                return new UnaryExpression(op, ParseExponent());
            }
            return ParsePrimary();
        }

        private Expression ParsePrimary()
        {
            Token token = Current;
            if (IsOperator(token, "("))
            {
                Next();
                Expression inner = ParseExpression();
                ExpectOperator(")");
                return inner;
            }
            if (token is NumericValueToken)
            {
                Next();
                return new LiteralExpression(NumberLiteral(((NumericValueToken)token).Value));
            }
            if (token is StringToken)
            {
                Next();
                return new LiteralExpression(StringLiteral(token.Content));
            }
            if (token is DateLiteralToken)
            {
                Next();
                return new LiteralExpression("new global::System.DateTime(" + ((DateLiteralToken)token).Value.Ticks.ToString(CultureInfo.InvariantCulture) + "L)");
            }
            if (token is NameToken || IsOperator(token, "."))
                return ParseReference(false);
            if (token is KeyWordToken)
            {
                switch (token.Content.ToLowerInvariant())
                {
                    case "true":
                        Next();
                        return new LiteralExpression("true");
                    case "false":
                        Next();
                        return new LiteralExpression("false");
                    case "empty":
                        Next();
                        return new LiteralExpression("(object)null");
                    case "null":
                        Next();
                        return new LiteralExpression("global::System.DBNull.Value");
                    case "nothing":
                        Next();
                        return new LiteralExpression(ProgramWriter.RUNTIME_NAMESPACE + ".VBScriptConstants.Nothing");
                    // New throws in this stub, whereas VBScriptTranslator supports New for the
                    // VBScript classes it translates.
                    case "new":
                        throw Fail("Classes are not supported", token);
                }
            }
            throw Fail("Expected expression", token);
        }

        /// <summary>
        /// A number as C#, keeping VBScript's type: Integer as short, Long as int, else double.
        /// </summary>
        internal static string NumberLiteral(object value)
        {
            if (value is short)
                return "((short)" + ((short)value).ToString(CultureInfo.InvariantCulture) + ")";
            if (value is int)
                return "(" + ((int)value).ToString(CultureInfo.InvariantCulture) + ")";
            return "(" + ((double)value).ToString("R", CultureInfo.InvariantCulture) + "D)";
        }

        internal static string StringLiteral(string value)
        {
            var literal = new StringBuilder("\"");
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    literal.Append('\\').Append(c);
                else if (c < ' ' || c > '~')
                    literal.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                else
                    literal.Append(c);
            }
            return literal.Append('"').ToString();
        }
    }
}

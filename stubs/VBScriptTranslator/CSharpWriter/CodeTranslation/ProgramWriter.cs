// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// writes a parsed script as the C# class TranslatedProgram.Runner that 057's engine loads, running
// against the compat runtime of 044.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VBScriptTranslator.LegacyParser.Exceptions;
using VBScriptTranslator.LegacyParser.Tokens.Basic;

namespace VBScriptTranslator.CSharpWriter.CodeTranslation
{
    /// <summary>
    /// The program written is:
    /// <code>
    /// namespace TranslatedProgram
    ///   class Runner(IProvideVBScriptCompatFunctionalityToIndividualRequests compat)
    ///     GlobalReferences Go() / Go(EnvironmentReferences env)  - runs the outer-scope statements
    ///     class GlobalReferences  - global variables as properties, functions and subs as methods
    ///     class EnvironmentReferences  - a settable property for each external dependency
    /// </code>
    /// Variables, parameters and environment references are spelt in lower case (the runtime's
    /// DefaultNameRewriter); functions and subs keep the spelling of their declaration. Every value is
    /// an object and every operator a call to the runtime ("_"), which applies VBScript's rules.
    /// </summary>
    internal class ProgramWriter
    {
        internal const string RUNTIME_NAMESPACE = "global::Pelrobex.Scripting.Eval.VbScript.RuntimeSupport";
        private const string COMPAT_TYPE = RUNTIME_NAMESPACE + ".IProvideVBScriptCompatFunctionalityToIndividualRequests";
        private const string RETURN_VALUE = "_retval";
        private const string ERROR_TRAPPING = "_errOn";

        private static readonly HashSet<string> _csharpKeyWords = new HashSet<string>
        {
            "abstract", "as", "base", "bool", "break", "byte", "case", "catch", "char", "checked", "class", "const",
            "continue", "decimal", "default", "delegate", "do", "double", "else", "enum", "event", "explicit", "extern",
            "false", "finally", "fixed", "float", "for", "foreach", "goto", "if", "implicit", "in", "int", "interface",
            "internal", "is", "lock", "long", "namespace", "new", "null", "object", "operator", "out", "override",
            "params", "private", "protected", "public", "readonly", "ref", "return", "sbyte", "sealed", "short",
            "sizeof", "stackalloc", "static", "string", "struct", "switch", "this", "throw", "true", "try", "typeof",
            "uint", "ulong", "unchecked", "unsafe", "ushort", "using", "virtual", "void", "volatile", "while"
        };

        private enum NameKind
        {
            ReturnValue,
            Variable,
            Procedure,
            External,
            BuiltIn,
            Constant,
            Err,
            Unknown
        }

        private class Scope
        {
            public FunctionDeclaration Function;
            public readonly HashSet<string> Locals = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<Token> LocalOrder = new List<Token>();
            public readonly List<KeyValuePair<Token, Expression>> Constants = new List<KeyValuePair<Token, Expression>>();
            public readonly List<KeyValuePair<Token, List<Expression>>> Arrays = new List<KeyValuePair<Token, List<Expression>>>();
            public bool TrapsErrors;
            public readonly List<LoopInfo> Loops = new List<LoopInfo>();
            public readonly List<string> Withs = new List<string>();
        }

        private class LoopInfo
        {
            public string Kind;
            public string ExitLabel;
            public bool ExitLabelUsed;
        }

        private readonly ParsedProgram _program;
        private readonly string _sourceFileName;
        private readonly bool _undeclaredVariablesAreErrors;
        private readonly Dictionary<string, FunctionDeclaration> _functions = new Dictionary<string, FunctionDeclaration>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _externals = new List<string>();
        private readonly Scope _outerScope = new Scope();
        private readonly Dictionary<FunctionDeclaration, Scope> _functionScopes = new Dictionary<FunctionDeclaration, Scope>();
        private readonly List<TranslatedStatement> _lines = new List<TranslatedStatement>();
        private int _indent;
        private int _tempCount;
        private Scope _scope;

        public ProgramWriter(ParsedProgram program, IEnumerable<string> externalDependencies, string sourceFileName, bool undeclaredVariablesAreErrors)
        {
            _program = program;
            _sourceFileName = string.IsNullOrWhiteSpace(sourceFileName) ? null : sourceFileName.Replace("\"", string.Empty);
            _undeclaredVariablesAreErrors = undeclaredVariablesAreErrors || program.OptionExplicit;
            foreach (string name in externalDependencies ?? Enumerable.Empty<string>())
                if (!string.IsNullOrWhiteSpace(name) && !_externals.Contains(name, StringComparer.OrdinalIgnoreCase))
                    _externals.Add(name.Trim());
        }

        public List<TranslatedStatement> Write()
        {
            DeclareNames();
            WriteProgram();
            return _lines;
        }

        // Names

        private void DeclareNames()
        {
            foreach (FunctionDeclaration function in _program.Functions)
            {
                if (_functions.ContainsKey(function.Name.Content))
                    throw Fail("Name redefined", function.Name);
                _functions.Add(function.Name.Content, function);
            }

            // Declared globals first, so that functions see them, then every other name the outer
            // scope uses becomes a global as VBScript declares it on first use.
            DeclareVariables(_outerScope, _program.OuterStatements);
            DeclareUsedNames(_outerScope, _program.OuterStatements);

            foreach (FunctionDeclaration function in _program.Functions)
            {
                var scope = new Scope { Function = function };
                foreach (Token parameter in function.Parameters)
                    Declare(scope, parameter, false);
                DeclareVariables(scope, function.Body);
                _functionScopes.Add(function, scope);
            }
            foreach (FunctionDeclaration function in _program.Functions)
                DeclareUsedNames(_functionScopes[function], function.Body);
        }

        private void Declare(Scope scope, Token name, bool addToOrder = true)
        {
            if (scope.Locals.Contains(Bare(name.Content)))
                throw Fail("Name redefined", name);
            if (_functions.ContainsKey(name.Content) && scope.Function == null)
                throw Fail("Name redefined", name);
            scope.Locals.Add(Bare(name.Content));
            if (addToOrder)
                scope.LocalOrder.Add(name);
        }

        private void DeclareVariables(Scope scope, IEnumerable<Statement> statements)
        {
            foreach (Statement statement in AllStatements(statements))
            {
                var dim = statement as DimStatement;
                if (dim != null)
                    foreach (var variable in dim.Variables)
                    {
                        Declare(scope, variable.Key);
                        if (variable.Value != null)
                            scope.Arrays.Add(variable);
                    }
                var constants = statement as ConstStatement;
                if (constants != null)
                    foreach (var constant in constants.Constants)
                    {
                        Declare(scope, constant.Key);
                        scope.Constants.Add(constant);
                    }
                var redim = statement as ReDimStatement;
                if (redim != null)
                    foreach (var variable in redim.Variables)
                        if (Resolve(scope, variable.Key.Content) == NameKind.Unknown)
                            Declare(scope, variable.Key);
                if (statement is OnErrorStatement)
                    scope.TrapsErrors = true;
            }
        }

        private void DeclareUsedNames(Scope scope, IEnumerable<Statement> statements)
        {
            foreach (Token name in UsedNames(statements))
            {
                if (Resolve(scope, name.Content) != NameKind.Unknown)
                    continue;
                if (_undeclaredVariablesAreErrors)
                    throw Fail("Variable is undefined: '" + name.Content + "'", name);
                Declare(scope, name);
            }
        }

        private NameKind Resolve(Scope scope, string name)
        {
            name = Bare(name);
            if (scope.Function != null && !scope.Function.IsSub && string.Equals(Bare(scope.Function.Name.Content), name, StringComparison.OrdinalIgnoreCase))
                return NameKind.ReturnValue;
            if (scope.Locals.Contains(name) || (scope != _outerScope && _outerScope.Locals.Contains(name)))
                return NameKind.Variable;
            if (_functions.ContainsKey(name))
                return NameKind.Procedure;
            if (_externals.Contains(name, StringComparer.OrdinalIgnoreCase))
                return NameKind.External;
            if (BuiltIns.Functions.ContainsKey(name))
                return NameKind.BuiltIn;
            if (BuiltIns.Constants.ContainsKey(name))
                return NameKind.Constant;
            if (string.Equals(name, "Err", StringComparison.OrdinalIgnoreCase))
                return NameKind.Err;
            return NameKind.Unknown;
        }

        private static string Bare(string name)
        {
            return name.StartsWith("[") ? name.Substring(1, name.Length - 2) : name;
        }

        /// <summary>
        /// The C# name of a variable: lower case, made a valid identifier.
        /// </summary>
        private static string VariableName(string name)
        {
            return Identifier(Bare(name).ToLowerInvariant());
        }

        /// <summary>
        /// The C# name of a function or sub: the spelling of its declaration.
        /// </summary>
        private static string ProcedureName(FunctionDeclaration function)
        {
            return Identifier(Bare(function.Name.Content));
        }

        private static string Identifier(string name)
        {
            var valid = new string(name.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
            if (valid != name || !char.IsLetter(valid[0]))
                valid = "v_" + valid;
            return _csharpKeyWords.Contains(valid) ? "@" + valid : valid;
        }

        private static IEnumerable<Statement> AllStatements(IEnumerable<Statement> statements)
        {
            foreach (Statement statement in statements)
            {
                yield return statement;
                foreach (List<Statement> block in Blocks(statement))
                    foreach (Statement inner in AllStatements(block))
                        yield return inner;
            }
        }

        private static IEnumerable<List<Statement>> Blocks(Statement statement)
        {
            var ifStatement = statement as IfStatement;
            if (ifStatement != null)
                return ifStatement.Branches.Select(b => b.Value).Concat(new[] { ifStatement.ElseBlock }).Where(b => b != null);
            var select = statement as SelectStatement;
            if (select != null)
                return select.Cases.Select(c => c.Value).Concat(new[] { select.ElseBlock }).Where(b => b != null);
            if (statement is ForStatement)
                return new[] { ((ForStatement)statement).Body };
            if (statement is ForEachStatement)
                return new[] { ((ForEachStatement)statement).Body };
            if (statement is DoStatement)
                return new[] { ((DoStatement)statement).Body };
            if (statement is WithStatement)
                return new[] { ((WithStatement)statement).Body };
            return Enumerable.Empty<List<Statement>>();
        }

        /// <summary>
        /// The names that statements use as variables or call: the first name of each reference and
        /// each loop variable.
        /// </summary>
        private static IEnumerable<Token> UsedNames(IEnumerable<Statement> statements)
        {
            foreach (Statement statement in AllStatements(statements))
            {
                IEnumerable<Expression> expressions = Enumerable.Empty<Expression>();
                if (statement is AssignmentStatement)
                    expressions = new[] { ((AssignmentStatement)statement).Target, ((AssignmentStatement)statement).Value };
                else if (statement is CallStatement)
                    expressions = new[] { ((CallStatement)statement).Target };
                else if (statement is IfStatement)
                    expressions = ((IfStatement)statement).Branches.Select(b => b.Key);
                else if (statement is SelectStatement)
                    expressions = new[] { ((SelectStatement)statement).Subject }.Concat(((SelectStatement)statement).Cases.SelectMany(c => c.Key));
                else if (statement is ForStatement)
                {
                    var loop = (ForStatement)statement;
                    yield return loop.Variable;
                    expressions = new[] { loop.From, loop.To, loop.Step };
                }
                else if (statement is ForEachStatement)
                {
                    yield return ((ForEachStatement)statement).Variable;
                    expressions = new[] { ((ForEachStatement)statement).Collection };
                }
                else if (statement is DoStatement)
                    expressions = new[] { ((DoStatement)statement).Condition };
                else if (statement is WithStatement)
                    expressions = new[] { ((WithStatement)statement).Subject };
                else if (statement is ReDimStatement)
                    expressions = ((ReDimStatement)statement).Variables.SelectMany(v => v.Value);
                else if (statement is EraseStatement)
                    yield return ((EraseStatement)statement).Name;
                else if (statement is ConstStatement)
                    expressions = ((ConstStatement)statement).Constants.Select(c => c.Value);
                else if (statement is DimStatement)
                    expressions = ((DimStatement)statement).Variables.Where(v => v.Value != null).SelectMany(v => v.Value);
                foreach (Expression expression in expressions)
                    foreach (Token name in UsedNames(expression))
                        yield return name;
            }
        }

        private static IEnumerable<Token> UsedNames(Expression expression)
        {
            if (expression is UnaryExpression)
                return UsedNames(((UnaryExpression)expression).Operand);
            if (expression is BinaryExpression)
                return UsedNames(((BinaryExpression)expression).Left).Concat(UsedNames(((BinaryExpression)expression).Right));
            var reference = expression as ReferenceExpression;
            if (reference == null)
                return Enumerable.Empty<Token>();
            IEnumerable<Token> names = reference.StartsWithDot ? Enumerable.Empty<Token>() : new[] { reference.Segments[0].Name };
            return names.Concat(reference.Segments.Where(s => s.Arguments != null).SelectMany(s => s.Arguments).SelectMany(UsedNames));
        }

        // The program

        private void WriteProgram()
        {
            Line("using System;");
            Line(string.Empty);
            if (_sourceFileName != null)
                Line("#line hidden");
            Line("namespace TranslatedProgram");
            Open();
            Line("public class Runner");
            Open();
            Line("private readonly " + COMPAT_TYPE + " _compat;");
            Line(string.Empty);
            Line("public Runner(" + COMPAT_TYPE + " compat)");
            Open();
            Line("if (compat == null)");
            Line("    throw new ArgumentNullException(\"compat\");");
            Line("_compat = compat;");
            Close();
            Line(string.Empty);
            Line("public GlobalReferences Go()");
            Open();
            Line("return Go(new EnvironmentReferences());");
            Close();
            Line(string.Empty);
            Line("public GlobalReferences Go(EnvironmentReferences env)");
            Open();
            Line("if (env == null)");
            Line("    throw new ArgumentNullException(\"env\");");
            Line("var outer = new GlobalReferences(_compat, env);");
            Line("outer._Run();");
            Line("return outer;");
            Close();
            Line(string.Empty);
            WriteGlobalReferences();
            Line(string.Empty);
            Line("public class EnvironmentReferences");
            Open();
            foreach (string external in _externals)
                Line("public object " + VariableName(external) + " { get; set; }");
            Close();
            Close();
            Close();
        }

        private void WriteGlobalReferences()
        {
            Line("public class GlobalReferences");
            Open();
            Line("private readonly " + COMPAT_TYPE + " _;");
            Line("private readonly EnvironmentReferences _env;");
            Line(string.Empty);
            Line("public GlobalReferences(" + COMPAT_TYPE + " compat, EnvironmentReferences env)");
            Open();
            Line("_ = compat;");
            Line("_env = env;");
            Close();
            foreach (Token global in _outerScope.LocalOrder)
                Line("public object " + VariableName(global.Content) + " { get; set; }");
            Line(string.Empty);

            _scope = _outerScope;
            Line("internal void _Run()");
            Open();
            WritePrologue();
            WriteBlock(_program.OuterStatements);
            Hidden();
            Close();

            foreach (FunctionDeclaration function in _program.Functions)
            {
                _scope = _functionScopes[function];
                Line(string.Empty);
                LineAt(function.Start, "public object " + ProcedureName(function) + "("
                                      + string.Join(", ", function.Parameters.Select(p => "object " + VariableName(p.Content))) + ")");
                Open();
                Hidden();
                if (!function.IsSub)
                    Line("object " + RETURN_VALUE + " = null;");
                WritePrologue();
                WriteBlock(function.Body);
                Hidden();
                Line(function.IsSub ? "return null;" : "return " + RETURN_VALUE + ";");
                Close();
            }

            if (_outerScope.TrapsErrors || _functionScopes.Values.Any(s => s.TrapsErrors))
            {
                Line(string.Empty);
                Line("private bool _IfResuming(bool trapping, Func<object> condition)");
                Open();
                Line("try { return _.IF(condition()); }");
                Line("catch (Exception e) when (trapping && _.SETERROR(e)) { return true; }");
                Close();
            }
            Close();
        }

        /// <summary>
        /// Constants, then the other variables of a procedure (globals are properties), then its fixed
        /// arrays: VBScript makes them all before the first statement runs.
        /// </summary>
        private void WritePrologue()
        {
            bool outer = _scope == _outerScope;
            if (_scope.TrapsErrors)
                Line("bool " + ERROR_TRAPPING + " = false;");
            var constantNames = new HashSet<string>(_scope.Constants.Select(c => c.Key.Content), StringComparer.OrdinalIgnoreCase);
            foreach (var constant in _scope.Constants)
                LineAt(constant.Key, (outer ? string.Empty : "object ") + VariableName(constant.Key.Content) + " = " + Expr(constant.Value) + ";");
            if (!outer)
                foreach (Token local in _scope.LocalOrder.Where(l => !constantNames.Contains(l.Content)))
                    Line("object " + VariableName(local.Content) + " = null;");
            foreach (var array in _scope.Arrays)
                LineAt(array.Key, VariableName(array.Key.Content) + " = _.NEWARRAY(" + Arguments(array.Value) + ");");
        }

        // Statements

        private void WriteBlock(IEnumerable<Statement> statements)
        {
            foreach (Statement statement in statements)
                WriteStatement(statement);
        }

        private void WriteStatement(Statement statement)
        {
            if (statement is DimStatement || statement is ConstStatement)
                return;
            if (statement is AssignmentStatement)
                Simple(statement, Assignment((AssignmentStatement)statement));
            else if (statement is CallStatement)
                Simple(statement, Call(((CallStatement)statement).Target));
            else if (statement is ReDimStatement)
            {
                var redim = (ReDimStatement)statement;
                foreach (var variable in redim.Variables)
                {
                    string target = Assignable(variable.Key);
                    Simple(statement, target + " = " + (redim.Preserve
                        ? "_.RESIZEARRAY(" + target + ", " + Arguments(variable.Value) + ");"
                        : "_.NEWARRAY(" + Arguments(variable.Value) + ");"));
                }
            }
            else if (statement is EraseStatement)
            {
                string target = Assignable(((EraseStatement)statement).Name);
                Simple(statement, target + " = _.ERASE(" + target + ");");
            }
            else if (statement is IfStatement)
                WriteIf((IfStatement)statement);
            else if (statement is SelectStatement)
                WriteSelect((SelectStatement)statement);
            else if (statement is ForStatement)
                WriteFor((ForStatement)statement);
            else if (statement is ForEachStatement)
                WriteForEach((ForEachStatement)statement);
            else if (statement is DoStatement)
                WriteDo((DoStatement)statement);
            else if (statement is ExitStatement)
                LineAt(statement.Start, Exit((ExitStatement)statement));
            else if (statement is OnErrorStatement)
                LineAt(statement.Start, ERROR_TRAPPING + " = " + (((OnErrorStatement)statement).ResumeNext ? "true" : "false") + "; _.CLEARERROR();");
            else if (statement is WithStatement)
            {
                var with = (WithStatement)statement;
                string name = Temp("with");
                LineAt(statement.Start, "{");
                _indent++;
                Line("object " + name + " = " + Expr(with.Subject) + ";");
                _scope.Withs.Add(name);
                WriteBlock(with.Body);
                _scope.Withs.RemoveAt(_scope.Withs.Count - 1);
                Close();
            }
        }

        /// <summary>
        /// A one-line statement; under On Error Resume Next an error in it is recorded in Err and the
        /// next statement runs.
        /// </summary>
        private void Simple(Statement statement, string code)
        {
            if (_scope.TrapsErrors)
                code = "try { " + code + " } catch (Exception _e) when (" + ERROR_TRAPPING + " && _.SETERROR(_e)) { }";
            LineAt(statement.Start, code);
        }

        private string Condition(Expression condition)
        {
            return _scope.TrapsErrors
                ? "_IfResuming(" + ERROR_TRAPPING + ", () => " + Expr(condition) + ")"
                : "_.IF(" + Expr(condition) + ")";
        }

        private void WriteIf(IfStatement statement)
        {
            for (int i = 0; i < statement.Branches.Count; i++)
            {
                LineAt(statement.Start, (i == 0 ? "if (" : "else if (") + Condition(statement.Branches[i].Key) + ")");
                WriteBody(statement.Branches[i].Value);
            }
            if (statement.ElseBlock != null)
            {
                Line("else");
                WriteBody(statement.ElseBlock);
            }
        }

        private void WriteSelect(SelectStatement statement)
        {
            string subject = Temp("select");
            LineAt(statement.Start, "{");
            _indent++;
            Line("object " + subject + " = " + Expr(statement.Subject) + ";");
            for (int i = 0; i < statement.Cases.Count; i++)
            {
                var tests = statement.Cases[i].Key.Select(value => "_.IF(_.EQ(" + subject + ", " + Expr(value) + "))");
                LineAt(statement.Start, (i == 0 ? "if (" : "else if (") + string.Join(" || ", tests) + ")");
                WriteBody(statement.Cases[i].Value);
            }
            if (statement.ElseBlock != null)
            {
                if (statement.Cases.Count > 0)
                    Line("else");
                WriteBody(statement.ElseBlock);
            }
            Close();
        }

        private void WriteFor(ForStatement statement)
        {
            string variable = Assignable(statement.Variable);
            string end = Temp("end"), step = Temp("step");
            LineAt(statement.Start, "{");
            _indent++;
            Line(variable + " = _.NUM(" + Expr(statement.From) + ");");
            Line("object " + end + " = _.NUM(" + Expr(statement.To) + "), " + step + " = _.NUM("
                 + (statement.Step == null ? "(short)1" : Expr(statement.Step)) + ");");
            LineAt(statement.Start, "for (; _.FORCONTINUE(" + variable + ", " + end + ", " + step + "); "
                                    + variable + " = _.ADD(" + variable + ", " + step + "))");
            WriteLoopBody("for", statement.Body, null);
            Close();
        }

        private void WriteForEach(ForEachStatement statement)
        {
            string item = Temp("each");
            LineAt(statement.Start, "foreach (object " + item + " in _.ENUMERABLE(" + Expr(statement.Collection) + "))");
            WriteLoopBody("for", statement.Body, Assignable(statement.Variable) + " = " + item + ";");
        }

        private void WriteDo(DoStatement statement)
        {
            string condition = statement.Condition == null
                ? "true"
                : (statement.ConditionIsUntil ? "!" : string.Empty) + Condition(statement.Condition);
            if (!statement.TestAfterBody)
            {
                LineAt(statement.Start, "while (" + condition + ")");
                WriteLoopBody("do", statement.Body, null);
                return;
            }
            LineAt(statement.Start, "do");
            LoopInfo loop = OpenLoop("do", null);
            WriteBlock(statement.Body);
            CloseLoop(loop, "} while (" + condition + ");");
        }

        private void WriteLoopBody(string kind, List<Statement> body, string first)
        {
            LoopInfo loop = OpenLoop(kind, first);
            WriteBlock(body);
            CloseLoop(loop, "}");
        }

        private LoopInfo OpenLoop(string kind, string first)
        {
            var loop = new LoopInfo { Kind = kind, ExitLabel = Temp("exit") };
            Open();
            if (first != null)
                Line(first);
            Line("_.CheckForTimeoutPeriodically();");
            _scope.Loops.Add(loop);
            return loop;
        }

        private void CloseLoop(LoopInfo loop, string closing)
        {
            _scope.Loops.Remove(loop);
            _indent--;
            Line(closing);
            if (loop.ExitLabelUsed)
                Line(loop.ExitLabel + ": ;");
        }

        private string Exit(ExitStatement statement)
        {
            switch (statement.What)
            {
                case "function":
                    if (_scope.Function == null || _scope.Function.IsSub)
                        throw Fail("Invalid 'exit' statement", statement.Start);
                    return "return " + RETURN_VALUE + ";";
                case "sub":
                    if (_scope.Function == null || !_scope.Function.IsSub)
                        throw Fail("Invalid 'exit' statement", statement.Start);
                    return "return null;";
            }
            LoopInfo target = _scope.Loops.LastOrDefault(l => l.Kind == statement.What);
            if (target == null)
                throw Fail("Invalid 'exit' statement", statement.Start);
            if (target == _scope.Loops[_scope.Loops.Count - 1])
                return "break;";
            target.ExitLabelUsed = true;
            return "goto " + target.ExitLabel + ";";
        }

        private void WriteBody(List<Statement> block)
        {
            Open();
            WriteBlock(block);
            Close();
        }

        private string Assignment(AssignmentStatement statement)
        {
            string value = statement.IsSet
                ? "_.OBJ(" + Expr(statement.Value) + ")"
                : statement.Value is ReferenceExpression ? "_.VAL(" + Expr(statement.Value) + ")" : Expr(statement.Value);
            ReferenceExpression target = statement.Target;
            ReferenceSegment last = target.Segments[target.Segments.Count - 1];
            if (!target.StartsWithDot && target.Segments.Count == 1 && last.Arguments == null)
                return Assignable(last.Name) + " = " + value + ";";

            // An element or member: set through the runtime on the object the rest refers to.
            string owner;
            string member;
            if (target.Segments.Count == 1 && !target.StartsWithDot)
            {
                owner = AssignableOrValue(last.Name);
                member = "null";
            }
            else
            {
                owner = Reference(target, target.Segments.Count - 1);
                member = last.Name == null ? "null" : Parser.StringLiteral(last.Name.Content);
            }
            return "_.SET(" + value + ", " + owner + ", " + member + (last.Arguments != null && last.Arguments.Count > 0 ? ", " + Arguments(last.Arguments) : string.Empty) + ");";
        }

        private string Call(ReferenceExpression target)
        {
            ReferenceSegment last = target.Segments[target.Segments.Count - 1];
            List<Expression> arguments = last.Arguments ?? new List<Expression>();
            if (!target.StartsWithDot && target.Segments.Count == 1)
            {
                Token name = last.Name;
                switch (Resolve(_scope, name.Content))
                {
                    case NameKind.ReturnValue:
                        return CallProcedure(_scope.Function, arguments, name) + ";";
                    case NameKind.Procedure:
                        return CallProcedure(_functions[Bare(name.Content)], arguments, name) + ";";
                    case NameKind.BuiltIn:
                        return CallBuiltIn(name, arguments, true) + ";";
                    case NameKind.Variable:
                    case NameKind.External:
                        return "_.CALL(" + AssignableOrValue(name) + ", null" + MoreArguments(arguments) + ");";
                    default:
                        throw Fail("Expected statement", name);
                }
            }
            string owner = Reference(target, target.Segments.Count - 1);
            return "_.CALL(" + owner + ", " + (last.Name == null ? "null" : Parser.StringLiteral(last.Name.Content)) + MoreArguments(arguments) + ");";
        }

        // Expressions

        private static readonly Dictionary<string, string> _binaryOperators = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "+", "ADD" }, { "-", "SUBT" }, { "*", "MULT" }, { "/", "DIV" }, { "\\", "INTDIV" }, { "mod", "MOD" }, { "^", "POW" },
            { "&", "CONCAT" }, { "=", "EQ" }, { "<>", "NOTEQ" }, { "<", "LT" }, { ">", "GT" }, { "<=", "LTE" }, { ">=", "GTE" },
            { "is", "IS" }, { "and", "AND" }, { "or", "OR" }, { "xor", "XOR" }, { "eqv", "EQV" }, { "imp", "IMP" }
        };

        private string Expr(Expression expression)
        {
            var literal = expression as LiteralExpression;
            if (literal != null)
                return literal.CSharp;
            var unary = expression as UnaryExpression;
            if (unary != null)
            {
                if (unary.Operator.Is("+"))
                    return Expr(unary.Operand);
                return (unary.Operator.Is("-") ? "_.NEG(" : "_.NOT(") + Expr(unary.Operand) + ")";
            }
            var binary = expression as BinaryExpression;
            if (binary != null)
                return "_." + _binaryOperators[binary.Operator.Content] + "(" + Expr(binary.Left) + ", " + Expr(binary.Right) + ")";
            var reference = (ReferenceExpression)expression;
            return Reference(reference, reference.Segments.Count);
        }

        /// <summary>
        /// The value of the first count segments of a reference.
        /// </summary>
        private string Reference(ReferenceExpression reference, int count)
        {
            string current;
            int next;
            if (reference.StartsWithDot)
            {
                if (_scope.Withs.Count == 0)
                    throw Fail("Invalid or unqualified reference", reference.Start);
                current = _scope.Withs[_scope.Withs.Count - 1];
                next = 0;
            }
            else
            {
                current = Head(reference.Segments[0]);
                next = 1;
            }
            for (int i = next; i < count; i++)
            {
                ReferenceSegment segment = reference.Segments[i];
                current = "_.CALL(" + current + ", " + (segment.Name == null ? "null" : Parser.StringLiteral(segment.Name.Content))
                          + MoreArguments(segment.Arguments ?? new List<Expression>()) + ")";
            }
            return current;
        }

        private string Head(ReferenceSegment segment)
        {
            Token name = segment.Name;
            List<Expression> arguments = segment.Arguments;
            switch (Resolve(_scope, name.Content))
            {
                case NameKind.ReturnValue:
                    return arguments == null ? RETURN_VALUE : CallProcedure(_scope.Function, arguments, name);
                case NameKind.Procedure:
                    return CallProcedure(_functions[Bare(name.Content)], arguments ?? new List<Expression>(), name);
                case NameKind.BuiltIn:
                    return CallBuiltIn(name, arguments ?? new List<Expression>(), false);
                case NameKind.Constant:
                    if (arguments != null)
                        throw Fail("Type mismatch: '" + name.Content + "'", name);
                    return BuiltIns.Constants[name.Content];
                case NameKind.Err:
                    if (arguments != null)
                        throw Fail("Type mismatch: 'Err'", name);
                    return "_.ERR";
                case NameKind.Variable:
                case NameKind.External:
                    string variable = AssignableOrValue(name);
                    return arguments == null ? variable : "_.CALL(" + variable + ", null" + MoreArguments(arguments) + ")";
            }
            throw Fail("Variable is undefined: '" + name.Content + "'", name);
        }

        private string CallProcedure(FunctionDeclaration function, List<Expression> arguments, Token at)
        {
            if (arguments.Count != function.Parameters.Count)
                throw Fail("Wrong number of arguments or invalid property assignment: '" + at.Content + "'", at);
            return ProcedureName(function) + "(" + Arguments(arguments) + ")";
        }

        private string CallBuiltIn(Token name, List<Expression> arguments, bool asStatement)
        {
            BuiltIns.Function function = BuiltIns.Functions[name.Content];
            if (arguments.Count < function.MinimumArguments || (function.MaximumArguments >= 0 && arguments.Count > function.MaximumArguments))
                throw Fail("Wrong number of arguments or invalid property assignment: '" + name.Content + "'", name);
            if (function.IsStatement && !asStatement)
                throw Fail("Type mismatch: '" + name.Content + "'", name);
            return "_." + name.Content.ToUpperInvariant() + "(" + Arguments(arguments) + ")";
        }

        /// <summary>
        /// A variable, loop variable or environment reference as C# that can be assigned.
        /// </summary>
        private string Assignable(Token name)
        {
            switch (Resolve(_scope, name.Content))
            {
                case NameKind.ReturnValue:
                    return RETURN_VALUE;
                case NameKind.Variable:
                case NameKind.External:
                    return AssignableOrValue(name);
            }
            throw Fail("Illegal assignment: '" + name.Content + "'", name);
        }

        private string AssignableOrValue(Token name)
        {
            switch (Resolve(_scope, name.Content))
            {
                case NameKind.ReturnValue:
                    return RETURN_VALUE;
                case NameKind.Variable:
                    return VariableName(name.Content);
                case NameKind.External:
                    return "_env." + VariableName(name.Content);
            }
            throw Fail("Illegal assignment: '" + name.Content + "'", name);
        }

        private string Arguments(List<Expression> arguments)
        {
            return string.Join(", ", arguments.Select(Expr));
        }

        private string MoreArguments(List<Expression> arguments)
        {
            return arguments.Count == 0 ? string.Empty : ", " + Arguments(arguments);
        }

        // Output

        private string Temp(string purpose)
        {
            return "_" + purpose + (++_tempCount).ToString(CultureInfo.InvariantCulture);
        }

        private void Line(string content)
        {
            _lines.Add(new TranslatedStatement(content, _indent));
        }

        /// <summary>
        /// A line that comes from the VBScript statement at token: a #line directive first maps it,
        /// in stack traces, to its line in the script.
        /// </summary>
        private void LineAt(Token token, string content)
        {
            if (_sourceFileName != null)
                _lines.Add(new TranslatedStatement("#line " + (token.LineIndex + 1).ToString(CultureInfo.InvariantCulture) + " \"" + _sourceFileName + "\"", 0));
            Line(content);
        }

        private void Hidden()
        {
            if (_sourceFileName != null)
                _lines.Add(new TranslatedStatement("#line hidden", 0));
        }

        private void Open()
        {
            Line("{");
            _indent++;
        }

        private void Close()
        {
            _indent--;
            Line("}");
        }

        private static VBScriptTranslationException Fail(string message, Token token)
        {
            return new VBScriptTranslationException(message, token.LineIndex, token.ColumnIndex);
        }
    }
}

// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// the statements and expressions the parser reads VBScript into.
using System.Collections.Generic;
using VBScriptTranslator.LegacyParser.Tokens.Basic;

namespace VBScriptTranslator.CSharpWriter.CodeTranslation
{
    internal abstract class Expression
    {
    }

    /// <summary>
    /// A literal, already written as C#.
    /// </summary>
    internal class LiteralExpression : Expression
    {
        public LiteralExpression(string csharp)
        {
            CSharp = csharp;
        }

        public string CSharp { get; }
    }

    internal class UnaryExpression : Expression
    {
        public UnaryExpression(Token op, Expression operand)
        {
            Operator = op;
            Operand = operand;
        }

        public Token Operator { get; }
        public Expression Operand { get; }
    }

    internal class BinaryExpression : Expression
    {
        public BinaryExpression(Token op, Expression left, Expression right)
        {
            Operator = op;
            Left = left;
            Right = right;
        }

        public Token Operator { get; }
        public Expression Left { get; }
        public Expression Right { get; }
    }

    /// <summary>
    /// One step of a reference: a member name (null for the default member, as in a(1)(2)) and
    /// its arguments (null where no brackets were written).
    /// </summary>
    internal class ReferenceSegment
    {
        public ReferenceSegment(Token name, List<Expression> arguments)
        {
            Name = name;
            Arguments = arguments;
        }

        public Token Name { get; }
        public List<Expression> Arguments { get; set; }
    }

    /// <summary>
    /// A name with its member accesses and arguments: a, a(1), a.b.c(2), or .b inside a With. The
    /// first segment is the name the reference starts with.
    /// </summary>
    internal class ReferenceExpression : Expression
    {
        public ReferenceExpression(Token start, bool startsWithDot)
        {
            Start = start;
            StartsWithDot = startsWithDot;
        }

        public Token Start { get; }
        public bool StartsWithDot { get; }
        public List<ReferenceSegment> Segments { get; } = new List<ReferenceSegment>();
    }

    internal abstract class Statement
    {
        protected Statement(Token start)
        {
            Start = start;
        }

        public Token Start { get; }
    }

    internal class DimStatement : Statement
    {
        public DimStatement(Token start) : base(start) { }

        /// <summary>
        /// Each name with its upper bounds: null for a plain variable, empty for a dynamic array.
        /// </summary>
        public List<KeyValuePair<Token, List<Expression>>> Variables { get; } = new List<KeyValuePair<Token, List<Expression>>>();
    }

    internal class ConstStatement : Statement
    {
        public ConstStatement(Token start) : base(start) { }

        public List<KeyValuePair<Token, Expression>> Constants { get; } = new List<KeyValuePair<Token, Expression>>();
    }

    internal class ReDimStatement : Statement
    {
        public ReDimStatement(Token start, bool preserve) : base(start)
        {
            Preserve = preserve;
        }

        public bool Preserve { get; }
        public List<KeyValuePair<Token, List<Expression>>> Variables { get; } = new List<KeyValuePair<Token, List<Expression>>>();
    }

    internal class EraseStatement : Statement
    {
        public EraseStatement(Token start, Token name) : base(start)
        {
            Name = name;
        }

        public Token Name { get; }
    }

    internal class AssignmentStatement : Statement
    {
        public AssignmentStatement(Token start, ReferenceExpression target, Expression value, bool isSet) : base(start)
        {
            Target = target;
            Value = value;
            IsSet = isSet;
        }

        public ReferenceExpression Target { get; }
        public Expression Value { get; }
        public bool IsSet { get; }
    }

    internal class CallStatement : Statement
    {
        public CallStatement(Token start, ReferenceExpression target) : base(start)
        {
            Target = target;
        }

        public ReferenceExpression Target { get; }
    }

    internal class IfStatement : Statement
    {
        public IfStatement(Token start) : base(start) { }

        public List<KeyValuePair<Expression, List<Statement>>> Branches { get; } = new List<KeyValuePair<Expression, List<Statement>>>();
        public List<Statement> ElseBlock { get; set; }
    }

    internal class SelectStatement : Statement
    {
        public SelectStatement(Token start, Expression subject) : base(start)
        {
            Subject = subject;
        }

        public Expression Subject { get; }
        public List<KeyValuePair<List<Expression>, List<Statement>>> Cases { get; } = new List<KeyValuePair<List<Expression>, List<Statement>>>();
        public List<Statement> ElseBlock { get; set; }
    }

    internal class ForStatement : Statement
    {
        public ForStatement(Token start, Token variable, Expression from, Expression to, Expression step, List<Statement> body)
            : base(start)
        {
            Variable = variable;
            From = from;
            To = to;
            Step = step;
            Body = body;
        }

        public Token Variable { get; }
        public Expression From { get; }
        public Expression To { get; }
        public Expression Step { get; }
        public List<Statement> Body { get; }
    }

    internal class ForEachStatement : Statement
    {
        public ForEachStatement(Token start, Token variable, Expression collection, List<Statement> body) : base(start)
        {
            Variable = variable;
            Collection = collection;
            Body = body;
        }

        public Token Variable { get; }
        public Expression Collection { get; }
        public List<Statement> Body { get; }
    }

    /// <summary>
    /// Do/Loop and While/Wend: a condition tested before or after the body, looping while it is
    /// true (or, for Until, while it is false).
    /// </summary>
    internal class DoStatement : Statement
    {
        public DoStatement(Token start, Expression condition, bool conditionIsUntil, bool testAfterBody, List<Statement> body)
            : base(start)
        {
            Condition = condition;
            ConditionIsUntil = conditionIsUntil;
            TestAfterBody = testAfterBody;
            Body = body;
        }

        public Expression Condition { get; }
        public bool ConditionIsUntil { get; }
        public bool TestAfterBody { get; }
        public List<Statement> Body { get; }
    }

    internal class ExitStatement : Statement
    {
        public ExitStatement(Token start, string what) : base(start)
        {
            What = what;
        }

        /// <summary>do, for, function or sub.</summary>
        public string What { get; }
    }

    internal class OnErrorStatement : Statement
    {
        public OnErrorStatement(Token start, bool resumeNext) : base(start)
        {
            ResumeNext = resumeNext;
        }

        public bool ResumeNext { get; }
    }

    internal class WithStatement : Statement
    {
        public WithStatement(Token start, Expression subject, List<Statement> body) : base(start)
        {
            Subject = subject;
            Body = body;
        }

        public Expression Subject { get; }
        public List<Statement> Body { get; }
    }

    internal class FunctionDeclaration
    {
        public FunctionDeclaration(Token start, Token name, bool isSub)
        {
            Start = start;
            Name = name;
            IsSub = isSub;
        }

        public Token Start { get; }
        public Token Name { get; }
        public bool IsSub { get; }
        public List<Token> Parameters { get; } = new List<Token>();
        public List<Statement> Body { get; set; }
    }

    internal class ParsedProgram
    {
        public List<Statement> OuterStatements { get; } = new List<Statement>();
        public List<FunctionDeclaration> Functions { get; } = new List<FunctionDeclaration>();
        public bool OptionExplicit { get; set; }
    }
}

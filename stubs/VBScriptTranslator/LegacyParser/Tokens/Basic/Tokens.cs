// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// the tokens the VBScript source is read into. NameToken accepts only a name VBScript allows, which the
// engine uses to tell which .NET method names scripts can call.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VBScriptTranslator.LegacyParser.Tokens.Basic
{
    public abstract class Token
    {
        protected Token(string content, int lineIndex, int columnIndex)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
            LineIndex = lineIndex;
            ColumnIndex = columnIndex;
        }

        public string Content { get; }

        public int LineIndex { get; }

        public int ColumnIndex { get; }

        /// <summary>
        /// Whether white space comes just before the token ("Foo (a)" as against "Foo(a)").
        /// </summary>
        internal bool AfterWhitespace { get; set; }

        internal bool Is(string content)
        {
            return string.Equals(Content, content, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A name: a letter then letters, digits or underscores, not a reserved word; or any text in
    /// square brackets.
    /// </summary>
    public class NameToken : Token
    {
        private static readonly Regex _plainName = new Regex("^[A-Za-z][A-Za-z0-9_]*$");

        public NameToken(string content, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
            if (content.StartsWith("[") && content.EndsWith("]") && content.Length > 2)
                return;
            if (content.Length > 255 || !_plainName.IsMatch(content) || KeyWordToken.IsKeyWord(content))
                throw new ArgumentException("Not a valid VBScript name: " + content, nameof(content));
        }
    }

    internal class KeyWordToken : Token
    {
        private static readonly HashSet<string> _keyWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "And", "ByRef", "ByVal", "Call", "Case", "Class", "Const", "Dim", "Do", "Each", "Else", "ElseIf", "Empty",
            "End", "Eqv", "Erase", "Exit", "False", "For", "Function", "GoTo", "If", "Imp", "In", "Is", "Let", "Loop",
            "Mod", "New", "Next", "Not", "Nothing", "Null", "On", "Option", "Or", "Private", "Public", "ReDim", "Rem",
            "Select", "Set", "Stop", "Sub", "Then", "To", "True", "Until", "Wend", "While", "With", "Xor"
        };

        public KeyWordToken(string content, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
        }

        public static bool IsKeyWord(string content)
        {
            return _keyWords.Contains(content);
        }
    }

    /// <summary>
    /// An operator or punctuation: + - * / \ ^ &amp; = &lt;&gt; &lt; &gt; &lt;= &gt;= ( ) , .
    /// </summary>
    internal class OperatorToken : Token
    {
        public OperatorToken(string content, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
        }
    }

    /// <summary>
    /// A string literal; Content is its value, with doubled quotes made single.
    /// </summary>
    internal class StringToken : Token
    {
        public StringToken(string content, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
        }
    }

    /// <summary>
    /// A numeric literal and its value, typed as VBScript types it (Integer, Long or Double).
    /// </summary>
    internal class NumericValueToken : Token
    {
        public NumericValueToken(string content, object value, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
            Value = value;
        }

        public object Value { get; }
    }

    internal class DateLiteralToken : Token
    {
        public DateLiteralToken(string content, DateTime value, int lineIndex, int columnIndex)
            : base(content, lineIndex, columnIndex)
        {
            Value = value;
        }

        public DateTime Value { get; }
    }

    /// <summary>
    /// The end of a statement: a line break, or a colon between statements on one line.
    /// </summary>
    internal class EndOfStatementToken : Token
    {
        public EndOfStatementToken(bool isLineEnd, int lineIndex, int columnIndex)
            : base(isLineEnd ? "\n" : ":", lineIndex, columnIndex)
        {
            IsLineEnd = isLineEnd;
        }

        public bool IsLineEnd { get; }
    }
}

using System;
using System.Text;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Lightweight source scanner for VBScript expressions.  Runs as plain
/// .NET static methods so it can be used before the expression has been
/// transformed into C#.
///
/// All matches here are conservatively bounded by identifier characters
/// (letters, digits, underscore) on each side, so e.g. a helper named
/// <c>HelperX</c> will not be matched when searching for a function
/// declared as <c>Helper</c>.
/// </summary>
public static class VBScriptSourceScanner
{
    private const string FUNCTION_KEYWORD = "Function";

    /// <summary>
    /// Searches the VBScript source for the first <c>Function NAME(</c>
    /// declaration and writes the captured identifier (preserving case) to
    /// <paramref name="functionName"/>.
    /// </summary>
    /// <param name="code">The source code to scan.</param>
    /// <param name="functionName">When this method returns <c>true</c>, the resolved function name; otherwise <c>null</c>.</param>
    /// <returns><c>true</c> when a <c>Function NAME(</c> declaration was found; otherwise <c>false</c>.</returns>
    public static bool TryExtractFunctionDefName(string? code, out string? functionName)
    {
        functionName = null;
        if (string.IsNullOrEmpty(code)) return false;

        // The source is scanned line by line; the first matching line wins and later declarations
        // are ignored.
        for (var i = 0; i < code.Length;)
        {
            var lineEnd = code.IndexOf('\n', i);
            // The last line may have no newline, so the string end is used as its end.
            if (lineEnd < 0) lineEnd = code.Length;

            if (TryExtractFunctionDefNameFromLine(code, i, lineEnd, out functionName))
                return true;

            i = lineEnd + 1;
        }

        return false;
    }

    /// <summary>
    /// Extract the function name from a single VBScript statement of the
    /// form <c>NAME(args...)</c>.
    /// </summary>
    /// <param name="statement">The statement text to examine.</param>
    /// <param name="functionName">When this method returns <c>true</c>, the resolved function name; otherwise <c>null</c>.</param>
    /// <returns><c>true</c> when the statement looks like <c>NAME(...)</c>; otherwise <c>false</c>.</returns>
    public static bool TryExtractFunctionCallName(string? statement, out string? functionName)
    {
        functionName = null;
        if (string.IsNullOrEmpty(statement)) return false;

        // A statement starting with a non-identifier character yields zero and is rejected, so
        // leading spaces make this fail.
        var nameEnd = ReadIdentifier(statement, 0, statement.Length);
        if (nameEnd == 0)
            return false;

        var afterName = SkipSpacesAndTabs(statement, nameEnd, statement.Length);
        if (afterName >= statement.Length || statement[afterName] != '(')
            return false;

        functionName = statement.Substring(0, nameEnd);
        return true;
    }

    /// <summary>
    /// Replaces every whole-word, case-insensitive occurrence of
    /// <paramref name="originalName"/> inside <paramref name="code"/> with
    /// <paramref name="replacement"/>.  Longer runs of identifier
    /// characters are NEVER touched (e.g. replacing <c>Helper</c> will not
    /// change <c>HelperX</c>), so method calls and field accesses that
    /// happen to share a prefix are left intact.
    /// </summary>
    /// <param name="code">The source code to transform.</param>
    /// <param name="originalName">The identifier name to replace.</param>
    /// <param name="replacement">The text to insert in place of each match.</param>
    /// <returns>The transformed source text.</returns>
    public static string ReplaceWholeWord(string? code, string originalName, string replacement)
    {
        if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(originalName))
            return code!;

        var sb = new StringBuilder(code.Length);
        var i = 0;
        // The loop stops once fewer characters remain than the name length; the tail is copied
        // after the loop.
        while (i <= code.Length - originalName.Length)
        {
            // Both boundaries must be non-identifier characters, so "Helper" inside "MyHelper" or
            // "HelperX" is kept.
            var leftBoundary = i == 0 || !IsIdentifierChar(code[i - 1]);
            var found = string.Compare(code, i, originalName, 0, originalName.Length,
                StringComparison.OrdinalIgnoreCase) == 0;
            var rightBoundary = i + originalName.Length == code.Length ||
                                !IsIdentifierChar(code[i + originalName.Length]);

            if (leftBoundary && found && rightBoundary)
            {
                sb.Append(replacement);
                // After a match the scan jumps past it, so the replacement text is never
                // rescanned, even if it contains the name.
                i += originalName.Length;
            }
            else
            {
                sb.Append(code[i]);
                i++;
            }
        }

        // If we have remaining tail characters that could not match because
        // they were too short to hold the function name, append them now.
        if (i < code.Length)
            sb.Append(code, i, code.Length - i);

        return sb.ToString();
    }

    private static bool TryExtractFunctionDefNameFromLine(string code, int lineStart, int lineEnd, out string? functionName)
    {
        functionName = null;

        // Trim leading spaces / tabs.
        var pos = SkipSpacesAndTabs(code, lineStart, lineEnd);

        // We need at least "Function X(".
        if (pos + FUNCTION_KEYWORD.Length > lineEnd) return false;

        if (string.Compare(code, pos, FUNCTION_KEYWORD, 0, FUNCTION_KEYWORD.Length,
                StringComparison.OrdinalIgnoreCase) != 0)
        {
            return false;
        }

        // Boundary check after the keyword (so we do not match "FunctionFoo").
        var afterKeyword = pos + FUNCTION_KEYWORD.Length;
        // The character after "Function" must not continue an identifier, so "FunctionFoo X(" is
        // rejected.
        if (afterKeyword < lineEnd && IsIdentifierChar((char)code[afterKeyword]))
            return false;

        // Skip whitespace between keyword and the name.
        var nameStart = SkipSpacesAndTabs(code, afterKeyword, lineEnd);
        var nameEnd = ReadIdentifier(code, nameStart, lineEnd);
        if (nameEnd == nameStart)
            return false;

        // Confirm the next non-whitespace character is '(' so we are really
        // looking at a function definition rather than, e.g., a label.
        var afterName = SkipSpacesAndTabs(code, nameEnd, lineEnd);
        // A name not followed by "(" on the same line is not taken as a definition.
        if (afterName >= lineEnd || code[afterName] != '(')
            return false;

        functionName = code.Substring(nameStart, nameEnd - nameStart);
        return true;
    }

    private static int SkipSpacesAndTabs(string text, int start, int end)
    {
        var i = start;
        while (i < end && (text[i] == ' ' || text[i] == '\t'))
            i++;
        return i;
    }

    private static int ReadIdentifier(string text, int start, int end)
    {
        var i = start;
        while (i < end && IsIdentifierChar((char)text[i]))
            i++;
        return i;
    }

    /// <summary>
    /// char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII.
    /// </summary>
    private static bool IsIdentifierChar(char c)
        => char.IsLetterOrDigit(c) || c == '_';
}

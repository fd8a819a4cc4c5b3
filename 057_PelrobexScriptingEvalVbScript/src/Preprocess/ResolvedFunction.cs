/*
 * Rebuilds a VBScript Function block from a header and its resolved lines. The last non-blank
 * statement becomes the return value by prefixing an assignment to the function's name. When that
 * statement spans continued lines, the search walks back so the assignment lands on its first
 * line.
 */
using System.Text;

// ReSharper disable once CheckNamespace



namespace Pelrobex.Scripting.Eval.VbScript.Preprocess;

public class ResolvedFunction(FunctionHeader functionHeader, ResolvedTextSpan[] textSpans)
{
    public FunctionHeader FunctionHeader { get; } = functionHeader;
    public ResolvedTextSpan[] TextSpans { get; } = textSpans;

	
	public string Transform()
	{
		var returnString = new StringBuilder();
		returnString.AppendLine($"{"Function"} {FunctionHeader.FunctionName}({FunctionHeader.GenerateFunctionArgumentList()})");
		
		// Find the last line that is not empty
		for (var i = TextSpans.Length - 1; i >= 0; i--)
		{
			if (string.IsNullOrWhiteSpace(TextSpans[i].Text)) continue;

			var resultLine = PeekForContinuation(i);
			// Changes the stored span in place, so its Text keeps the prefix after Transform
			// returns.
			TextSpans[resultLine].Text = FunctionResult(FunctionHeader) + TextSpans[resultLine].Text;
			break;
		}

		foreach (var textSpan in TextSpans)
			returnString.AppendLine($"{textSpan.Text}");

		returnString.AppendLine("End Function");

		return returnString.ToString();
	}

	public static string FunctionResult(FunctionHeader functionExpressionBuilder) => functionExpressionBuilder.FunctionName + " = ";

	private int PeekForContinuation(int lineNumber)
	{
		var peekLine = lineNumber;
		// Example: if span 3 ends with " _" and span 2 does not, starting at 4 returns 3.
		for (; peekLine > 0; peekLine --)
			if (!HasContinuation(TextSpans[peekLine - 1].Text.Trim())) break;
		return peekLine;
	}

	private bool HasContinuation(string line)
	{
		if (line.IndexOf('_') < 0) return false;
		
		var inStringFlag = false;
		for (var i = 0; i < line.Length; i++)
		{
			switch (line[i])
			{
				case '"':
					if (!inStringFlag) inStringFlag = true;
					else if (line.Length > i + 1 && line[i + 1] == '"') i++;
					else inStringFlag = false;
					break;

				// An apostrophe outside a string starts a comment, so no continuation follows;
				// doubled quotes stay inside the string.
				case '\'' when !inStringFlag: return false;
				case '_' when !inStringFlag && i > 0 && line[i - 1] == ' ': return true;
			}
		}

		return false;
	}
}

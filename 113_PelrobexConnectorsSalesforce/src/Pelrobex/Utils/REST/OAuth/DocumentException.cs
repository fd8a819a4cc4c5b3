/*
 * An exception whose message lists the inner exceptions of an AggregateException, one "Type:
 * message" entry per line. The string constructor passes its description straight to the base.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pelrobex.Utils.REST.OAuth
{
	[Serializable]
	public class DocumentException : Exception
	{
		public DocumentException(AggregateException aggregateException,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0) : this(ParseAggregate(aggregateException))
		{
		}

		public DocumentException(string description,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0) : base(description)
		{
		}

		private static string ParseAggregate(AggregateException aggregateException)
		{
			// For example, two inner exceptions give "System.TimeoutException:
			// ...\nSystem.IO.IOException: ...", since concatenating a Type uses its full name.
			var errorReason = string.Join("\n",
				aggregateException.InnerExceptions.Select(s => s.GetType() + ": " + s.Message));
			return errorReason;
		}
	}
}

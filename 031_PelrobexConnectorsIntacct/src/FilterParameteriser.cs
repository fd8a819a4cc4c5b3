using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Pelrobex.Connectors.Intacct
{
	/// <summary>
	/// Resolves field references in query filters into literal values, by transforming
	/// the filter text with the incoming transaction before the query is built.
	/// </summary>
	internal static class FilterParameteriser
	{
		/// <summary>
		/// A reference is % followed by [ or a letter or underscore, so "50%" or "%5" in a filter
		/// is not treated as a reference.
		/// </summary>
		private static readonly Regex FieldReference = new Regex("%(\\[|[A-Za-z_])", RegexOptions.Compiled);
		private static readonly string[] AndSeparators = Constants.FILTER_AND_SEPARATOR.Concat(new[] { " & " }).ToArray();

		public static bool HasFieldReferences(string filter)
		{
			return !String.IsNullOrEmpty(filter) && FieldReference.IsMatch(filter);
		}

		/// <summary>
		/// Returns the filter with field references resolved into literals. When the incoming data
		/// is unavailable in design mode the clauses that need it are removed rather than left
		/// holding the unresolved references.
		/// </summary>
		public static string Resolve(string filter, Transaction incomingTransaction, bool designMode)
		{
			if (!HasFieldReferences(filter))
				return filter;

			if (incomingTransaction != null)
			{
				try
				{
					// The whole filter text is transformed with the incoming record. Any failure
					// is rethrown with the filter text added.
					return TransformTaskListGenerator.TransformString(filter, incomingTransaction);
				}
				catch (Exception x)
				{
					throw new IntacctException(String.Format(IntacctRsrc.FILTER_PARAM_RESOLVE_ERROR, filter, Environment.NewLine, x.Message), x);
				}
			}
			// Without incoming data, design mode drops the clauses that need it. At run time that
			// case is an error.
			if (designMode)
				return RemoveParameterisedClauses(filter);

			throw new IntacctException(String.Format(IntacctRsrc.FILTER_PARAM_NO_INCOMING_DATA, filter));
		}

		internal static string RemoveParameterisedClauses(string filter)
		{
			// Every kept clause is joined with " and ", whichever separator split it. A filter
			// whose clauses all hold references becomes an empty string.
			IEnumerable<string> kept = SplitClauses(filter).Where(clause => !HasFieldReferences(clause)).Select(clause => clause.Trim());
			return String.Join(" and ", kept);
		}

		private static List<string> SplitClauses(string filter)
		{
			List<string> clauses = new List<string>();
			StringBuilder current = new StringBuilder();
			char quote = '\0';

			for (int i = 0; i < filter.Length;)
			{
				// Inside quotes separators are not recognised, so an "and" in a quoted literal
				// does not split a clause. An unclosed quote runs to the end.
				if (quote != '\0')
				{
					if (filter[i] == quote)
						quote = '\0';
					current.Append(filter[i++]);
				}
				else if (filter[i] == '\'' || filter[i] == '"')
				{
					quote = filter[i];
					current.Append(filter[i++]);
				}
				else
				{
					// The first matching separator in list order wins. The match is ordinal, so it
					// is case-sensitive.
					string separator = AndSeparators.FirstOrDefault(s => String.CompareOrdinal(filter, i, s, 0, s.Length) == 0);
					if (separator != null)
					{
						clauses.Add(current.ToString());
						current.Clear();
						i += separator.Length;
					}
					else
						current.Append(filter[i++]);
				}
			}
			clauses.Add(current.ToString());
			return clauses;
		}
	}
}

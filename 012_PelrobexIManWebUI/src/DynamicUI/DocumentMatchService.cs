using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Web.Script.Serialization;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.DynamicUI
{
	/// <summary>
	/// The document match service for returning the document match results to the dynamic ui control
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	[ServiceBehavior(IncludeExceptionDetailInFaults = false)]
	public class DocumentMatchService : IFlexBoxDataService
	{
		/// <summary>
		/// Returns a JSON string for the flexbox instance
		/// </summary>
		/// <param name="q">Query string to determine whether the user has typed
		/// anything in the text box</param>
		/// <param name="p">Page number of the results</param>
		/// <param name="s">Page size of the results</param>
		/// <param name="l">Lookup that is to be performed</param>
		/// <param name="context">Postback context from the controls on the screen that may
		/// affect the results being returned (using standard JSON parameters)</param>
		/// <param name="df">Data Field from the renderer that has been used to retrieve this
		/// information  - This could be further used to filter or apply other options to using
		/// DevKit's parameter serializer)</param>
		/// <param name="tf">Data Field from the renderer - see above</param>
		/// <returns>JSON Data used for the flexbox</returns>
		public string GetData(string q, int p, int s, string l, IDictionary<string, string> context, string df, string tf)
		{
			// Strip any double or single quotes encapsulated around values as a result of the JSON serialisation
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			// Quotes are stripped before the lookup, so the matcher sees bare values: "'abc'"
			// becomes abc.
			StripQuotedValuesFromContext(context);

			// Generate the data from the lookuphelper
			StringBuilder sb = new StringBuilder();
			// The serializer appends the JSON for the whole page result to the builder.
			serializer.Serialize(GetDataFromLookup(q, p, s, l, context), sb);

			return sb.ToString();
		}

		/// <summary>
		/// Get a single result item from the document database
		/// </summary>
		/// <param name="q">Properly parsed query item</param>
		/// <param name="l">Lookup string that needs to be parsed - this will be transformed
		/// dynamically into an active workflow instance that needs to be located</param>
		/// <param name="context">Context items (name-value pairs) as subsitution subjects
		/// for the document match tolerance operations</param>
		/// <returns>Dictionary of the results - name-value pairs to be processed using
		/// an expando object by DevKit</returns>
		public IDictionary<string, object> GetSingleResult(string q, string l, IDictionary<string, string> context)
		{
			// Instantiate the document matcher
			DocumentMatcher matcher = new DocumentMatcher(WorkflowDocumentHelper.CurrentTransformDefinition,
				Converter.ConvertTo<int>(q));

			// Perform the match transaction - this will set the apprpriate context variables
			// after performing a single match
			matcher.MatchTransaction(WorkflowDocumentHelper.CurrentWorkflowDocument, context);

			// Return the context
			return context.ToDictionary(k => k.Key, k => (object) k.Value);
		}

		/// <summary>
		/// Returns a list of items that will be fed into the flex box control
		/// </summary>
		/// <param name="query">query as a string</param>
		/// <param name="pageNo">Page number for the list</param>
		/// <param name="pageSize">Page size to return</param>
		/// <param name="lookup">Lookup to be implemented</param>
		/// <param name="context">Context name-value pairs from the writer that
		/// initiated the callback</param>
		/// <returns>Flex box result containing the filtered items</returns>
		private FlexBoxResult GetDataFromLookup(string query, int pageNo, int pageSize, string lookup, 
			IDictionary<string, string> context)
		{
			// Retrieve the instance from the database
			WorkflowInstance instance = HibernateQuery.Retrieve<WorkflowInstance>(
				SessionBuilderFactory.CurrentBuilder, Converter.ConvertTo<int>(lookup));

			// Retrieve the list from the document match option
			IList<WorkflowDocument> documents = DocumentMatcher.OpenDocumentsList(instance, WorkflowDocumentHelper.CurrentInstance,
			                                                                      context);

			// Translate the results into flexbox results
			FlexBoxResult result = new FlexBoxResult();

			// Pre-set the Total count
			int total = documents.Count;
			// A non-positive page size falls back to 200 rows, and a non-positive page number
			// falls back to the first page.
			List<FlexBoxValue> results = new List<FlexBoxValue>();

			// Create a flex box value for each result item
			if (pageSize <= 0) pageSize = 200;
			if (pageNo <= 0) pageNo = 1;

			// Rebase the page no
			int startPage = ((pageNo - 1)*pageSize) + 1;
			// endPage is the smaller of the page's last row and total. With total 25 and page size
			// 10, page 2 gives rows 11..20 and page 3 gives rows 21..25. If the page starts past
			// the end, the loop does not run and the page is empty.
			int endPage = (startPage > total - pageSize ? total : startPage + pageSize - 1);

			// Create the flexbox items
			for (int i = startPage - 1; i < endPage; i++)
			{
				// Paging uses list position, so pages stay consistent only if OpenDocumentsList
				// returns the same order on every call.
				WorkflowDocument doc = documents[i];

				// Create the new value from the document id and the document natural id
				FlexBoxValue value = new FlexBoxValue {id = doc.Id.ToString(), name = doc.NaturalId};
				results.Add(value);
			}

			// Populate the result
			result.results = results.ToArray();
			// total is the full match count, not the page size, so the client can work out the
			// number of pages.
			result.total = total;

			// Serialize back into a JSON format flex box item
			return result;
		}

		/// <summary>
		/// Strip the quoted (both single or double) from the name-value pairs since some hard escaping
		/// has occurred during the transmission process
		/// </summary>
		/// <param name="context">Context name-value pairs to be stripped</param>
		private void StripQuotedValuesFromContext(IDictionary<string, string> context)
		{
			// The keys are copied first because assigning to the dictionary while enumerating its
			// Keys throws InvalidOperationException.
			foreach (string key in new List<string>(context.Keys))
			{
				string value = context[key];
				if (value != null)
				{
					int length = value.Length;
					// A single character is never stripped, so "'" is kept as it is. Two matching
					// quotes ("''") become an empty string.
					if (length > 1)
					{
						char firstChar = value[0];
						char lastChar = value[length - 1];

						// Mismatched ends such as 'abc" are left untouched.
						if (firstChar == '\'' || firstChar == '"')
						{
							// The value starts with a quoted value - make it uniform
							if (firstChar == lastChar)
							{
								// The quoted values match - therefore strip off the first and last character 
								// quote and replace with the stripped value
								context[key] = value.Substring(1, length - 2);
							}
						}
					}
				}
			}
		}
	}
}

/*
 * Finds lines that were not touched during an update and deletes them. Initialise keys each
 * existing line by the id its retriever returns, ProcessLine removes each line that was handled,
 * and DeleteUnprocessedLines passes whatever is left to the deleter delegate.
 */
using System.Collections;
using System.Collections.Generic;

namespace Pelrobex.Connectors45.Sage200
{
	internal delegate void LineDeleter(object line);

	internal delegate string LineIdRetriever(object line);

	internal class TransactionSynchroniser
	{
		#region Constructors...

		public TransactionSynchroniser(LineIdRetriever retrieverDelegate, LineDeleter deleterDelegate)
		{
			_deleterDelegate = deleterDelegate;
			_retrieverDelegate = retrieverDelegate;
		}

		#endregion

		#region Fields...

		private readonly LineDeleter _deleterDelegate;
		private readonly LineIdRetriever _retrieverDelegate;
		private readonly Dictionary<string, object> _unprocessedLines = new Dictionary<string, object>();

		#endregion

		#region Public methods...

		public void Initialise(IEnumerable list)
		{
			foreach (var line in list)
			{
				// Two lines with the same id make Dictionary.Add throw an ArgumentException.
				_unprocessedLines.Add(_retrieverDelegate(line), line);
			}
		}

		public void ProcessLine(object lineItem)
		{
			var itemLine = _retrieverDelegate(lineItem);
			// An id that is not in the set is ignored.
			_unprocessedLines.Remove(itemLine);
		}

		public void DeleteUnprocessedLines()
		{
			// The set is not cleared, so a second call passes the same lines to the deleter again.
			foreach (var lineItem in _unprocessedLines.Values)
			{
				_deleterDelegate(lineItem);
			}
		}

		#endregion
	}
}

/*
 * Tracks existing document lines by id. Lines are registered with Initialise and marked with
 * ProcessLine. DeleteUnprocessedLines then calls the deleter on every line never marked.
 */
namespace Pelrobex.Connectors45.Sage200
{
	using System.Collections;
	using System.Collections.Generic;
	internal delegate string LineIdRetriever(object line);
	internal delegate void LineDeleter(object line);

	class TransactionSynchroniser
	{
		private readonly LineDeleter _deleterDelegate;
		private readonly LineIdRetriever _retrieverDelegate;
		private readonly Dictionary<string, object> _unprocessedLines = new Dictionary<string, object>();

		public TransactionSynchroniser(LineIdRetriever retrieverDelegate, LineDeleter deleterDelegate)
		{
			_deleterDelegate = deleterDelegate;
			_retrieverDelegate = retrieverDelegate;
		}
		public void Initialise(IEnumerable list)
		{
			// Dictionary.Add throws on a duplicate line id.
			foreach(object line in list)
				_unprocessedLines.Add(_retrieverDelegate(line), line);
		}
		public void ProcessLine(object lineItem)
		{
			string lineId = _retrieverDelegate(lineItem);
			// Removing an id that was never registered does nothing.
			_unprocessedLines.Remove(lineId);
		}
		public void DeleteUnprocessedLines()
		{
			// The pending set is not cleared, so a repeat call deletes the same lines again.
			foreach (object line in _unprocessedLines.Values)
				_deleterDelegate(line);
		}
	}
}

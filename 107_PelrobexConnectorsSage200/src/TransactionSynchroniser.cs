/*
 * Tracks existing lines by id so that lines missing from an update can be deleted. Initialise
 * records every current line, ProcessLine marks one line as kept, and DeleteUnprocessedLines
 * passes each remaining line to the deleter. For example, with existing lines A, B and C,
 * processing A and C deletes only B.
 */
using System.Collections;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage200
{
    delegate string LineIdRetriever(
        object line
        );

    delegate void LineDeleter(
        object line
        );

    class TransactionSynchroniser
    {
        #region Members

        private readonly Dictionary<string, object> _unprocessedLines  = new Dictionary<string, object>();
        private readonly LineDeleter                _deleterDelegate;
        private readonly LineIdRetriever            _retrieverDelegate;

        #endregion //Members

        public TransactionSynchroniser(
            LineIdRetriever retrieverDelegate,
            LineDeleter     deleterDelegate)
        {
            _deleterDelegate   = deleterDelegate;
            _retrieverDelegate = retrieverDelegate; 
        }

        public void Initialise(
            IEnumerable list)
        {
            foreach (object lineItem in list)
            {
                // A duplicate or null id throws from Dictionary.Add.
                _unprocessedLines.Add(_retrieverDelegate(lineItem), lineItem);
            }
        }

        public void ProcessLine(
            object lineItem)
        {
            string lineId = _retrieverDelegate(lineItem);

            // An unknown id is ignored.
            _unprocessedLines.Remove(lineId);
        }

        public void DeleteUnprocessedLines()
        {
            foreach (object lineItem in _unprocessedLines.Values)
            {
                // The deleter must not call ProcessLine, because that would change the dictionary
                // during this loop and throw.
                _deleterDelegate(lineItem);
            }
        }
    }
}

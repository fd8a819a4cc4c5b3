using System.Collections;
using System.Collections.Generic;

namespace Pelrobex.Connectors45.Sage200
{
    //
    //  Used to delete records that no longer appear in the data load
    //
    internal class TransactionSynchroniser
    {
        //
        // Important to identify the line items in a way that precisely and consistently identifies them; there may be more than one pricing
        // option for any particular product number on a sales order.
        //
        private readonly Dictionary<string,object>  _unprocessedLines   =   new Dictionary<string,object>();
        
        /// <summary>
        /// Call Initialise with the existing lines, then ProcessLine for each line in the load,
        /// then DeleteUnprocessedLines.
        /// </summary>
        private readonly LineDeleter                _deleterDelegate    ;
        private readonly LineIdRetriever            _retrieverDelegate  ;

        public TransactionSynchroniser( LineIdRetriever retrieverDelegate, LineDeleter deleterDelegate )
        {
            _deleterDelegate    =   deleterDelegate     ;
            _retrieverDelegate  =   retrieverDelegate   ;
        }

        public void Initialise( IEnumerable list )
        {
            foreach (object item in list)
            {
                // A duplicate or null id throws, so ids must be unique and non-null.
                _unprocessedLines.Add( _retrieverDelegate(item), item );
            }
        }

        //
        // ProcessLine method should be called for each line item that was interated; this ensures they aren't deleted in the
        // DeleteUnprocessedLines method.
        //
        public void ProcessLine( object lineItem )
        {
            string id = _retrieverDelegate(lineItem);

            // An id not present in the lines given to Initialise is ignored.
            _unprocessedLines.Remove(id);
        }

        //
        //  Deleted Unprocessed Lines in Entry
        //
        public void DeleteUnprocessedLines()
        {
            // The dictionary is not cleared, so a second call passes the same items to the deleter
            // again.
            foreach (object item in _unprocessedLines.Values)
            {
                _deleterDelegate(item);
            }
        }
    }

}

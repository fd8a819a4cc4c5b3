/*
 * Splits a transaction iterator into BaseMessage objects, each built from the iterator's state at
 * the start of a chunk. Enumeration is lazy and advances the shared iterator. It yields one
 * message straight away unless the iterator is at EOF, then one more after every full chunk of
 * reads, until the chunks counted reach the iterator's Count. Every yielded message is also added
 * to a set that ToList returns.
 */
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using System.Collections.Generic;
using System.Collections;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    // Breaks a transaction iterator into a series of 'messages',
    // each of which represents an update/insert of some sort against salesforce.
    internal class Messages<T> : IEnumerable<BaseMessage>
    {
        private readonly TransactionIterator _iterator;
        private readonly DescribeSObjectResultSmall _description;
        private readonly int _maxTransactionsPerMessage;
        private readonly int _totalTransactions;
        private readonly HashSet<BaseMessage> _list;


        public Messages(TransactionIterator iterator, DescribeSObjectResultSmall description, int maxTransactionsPerMessage = 1)
        {
            _iterator = iterator;
            _description = description;
            _maxTransactionsPerMessage = maxTransactionsPerMessage;
            _totalTransactions = _iterator.Count;
            _list = new HashSet<BaseMessage>();
        }

        /// <summary>
        /// Holds only the messages produced so far, so it is empty until the sequence has been
        /// enumerated.
        /// </summary>
        public HashSet<BaseMessage> ToList()
        {
            return _list;
        }

        public IEnumerator<BaseMessage> GetEnumerator()
        {
            int transactionsSent = 0;

            if (_iterator.EOF == false)
            {
                transactionsSent += _maxTransactionsPerMessage;
                yield return GetMessage();
            }

            int count = 0;
            // Worked example, with 5 transactions and 2 per message: messages are yielded at the
            // start, after read 2 and after read 4. Read 5 then finds 6 counted, which is not
            // below 5, and stops.
            while (_iterator.Read())
            {
                if (transactionsSent < _totalTransactions)
                {
                    count++;
                    if (count == _maxTransactionsPerMessage)
                    {
                        yield return GetMessage();
                        transactionsSent += _maxTransactionsPerMessage;
                        count = 0;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private BaseMessage GetMessage()
        {
            // Each message is built from the iterator state as it is at the moment of the yield.
            var result = new BaseMessage(_iterator.State, _description);
            _list.Add(result);
            return result;
        }
    }
}

/*
 * Wraps a TransactionIterator for COM clients. Movement and end checks are forwarded to it, and
 * each Item read wraps the current transaction in a TransactionInterop. SetTransactionIterator can
 * swap the wrapped iterator, after which every member works on the new one.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("CA6EA7DE-26C5-4C7C-99F7-A72E3D532A3B")]
    [ProgId("PelrobexData.TransactionIteratorInterop")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]    
    public class TransactionIteratorInterop : ITransactionIterator
    {
        private TransactionIterator _iterator;

        public TransactionIteratorInterop(TransactionIterator iterator)
        {
            _iterator = iterator;
        }

        /// <summary>
        /// This method is not on ITransactionIterator, and the class exposes no class interface, so
        /// only .NET code can rebind the wrapper; the new iterator is not checked for null.
        /// </summary>
        public void SetTransactionIterator(TransactionIterator iterator)
        {
            _iterator = iterator;
        }

        public bool EOF => _iterator.EOF;

        public bool BOF => _iterator.BOF;

        public bool Read()
        {
            return _iterator.Read();
        }

        /// <summary>
        /// Each read calls Item() and makes a new wrapper, so two reads give distinct
        /// TransactionInterop objects.
        /// </summary>
        public TransactionInterop Item => new TransactionInterop(_iterator.Item());

        public bool HasChild(string recordId)
        {
            return _iterator.HasChild(recordId);
        }

        public bool MoveChild(string recordId)
        {
            return _iterator.MoveChild(recordId);
        }

        public void MoveFirst()
        {
            _iterator.MoveFirst();
        }

        public void MoveParent()
        {
            _iterator.MoveParent();
        }
    }
}

/*
 * COM dual interface for walking transactions: Read advances, EOF and BOF report the ends, and
 * MoveChild and MoveParent step between a record and its child records.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("DE3C09D1-0765-439B-8673-7CF18905E9C9")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITransactionIterator
    {
        bool EOF { get; }

        bool BOF { get; }

        /// <summary>
        /// In TransactionIteratorInterop, each read returns a new wrapper around the current
        /// transaction.
        /// </summary>
        TransactionInterop Item { get; }

        bool Read();

        void MoveFirst();

        bool HasChild(string recordId);

        bool MoveChild(string recordId);

        void MoveParent();
    }
}

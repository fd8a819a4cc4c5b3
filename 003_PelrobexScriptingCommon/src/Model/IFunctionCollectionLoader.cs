/*
 * Contract for loading all functions into an engine, passing transactions on and closing sessions.
 */
using Transaction = Pelrobex.Data.Transform.Transaction;

namespace Pelrobex.Scripting.Common.Model
{
    public interface IFunctionCollectionLoader
    {
        void Load(IFunctionAccept functionAccept);
        void SetTransaction(Transaction transaction);
        void CloseSessions();
    }
}

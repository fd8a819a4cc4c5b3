/*
 * Contract of a connector's transform type; InteropDotNetClient hands each Process call to it with
 * the transaction iterator and audit controller.
 */
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public interface IDotNetTransformProcess
    {
        void Process(InteropThunk.TransactionIterator iterator, TransformAuditThunker auditController);
    }
}

/*
 * Builds a child TransactionFactory from a parent factory and a TransformJob, and turns a
 * factory's transactions into a data string.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.InternalServices.DataService.Services
{
    public interface ITransformProcessExecuter
    {
       TransactionFactory GetTransactionFactory(TransactionFactory parentTransactionFactory, TransformJob transformJob);
       string GetData(TransactionFactory transactionFactory);
    }
}

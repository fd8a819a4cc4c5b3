/*
 * Supplies a Transaction for an input.
 */
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.TransactionProvider;

public interface IInputTransactionProvider
{
    Transaction GetTransaction();
}

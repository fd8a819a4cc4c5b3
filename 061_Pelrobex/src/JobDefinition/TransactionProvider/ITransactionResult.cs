/*
 * Asynchronously fetches a data service result for one transform of a job definition.
 */
using Pelrobex.InternalServices.DataService.Model;
using System.Threading.Tasks;

namespace Pelrobex.JobDefinition.TransactionProvider;

public interface ITransactionResult
{
    Task<DataServiceResult> GetResult(JobDefinition jobDefinition, string transformId);
}
